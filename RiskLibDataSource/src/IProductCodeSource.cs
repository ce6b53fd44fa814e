/*
 * Two lookups: one returns full product objects, and the other returns product codes, optionally
 * narrowed by a partial code.
 */
using System.Collections.Generic;
using RiskLib;

namespace RiskLib.DataSource
{
    public interface IProductListSource {
        List<AbstractProduct> GetProductList();
    }

    public interface IProductCodeData
    {
        List<IProductCode> GetProductCodeList();
        List<IProductCode> GetProductCodeList(string partialCode);
    }
}
