using System.Collections.Generic;
using RiskLib;
using System.Text.RegularExpressions;

namespace RiskLib.DataSource
{
    /// <summary>
    /// Base class for an AbstractDataSource. Contains helper functions that could make
    /// a DataSource - text, Bloomberg, LVM, CME, etc. 
    /// </summary>
    public abstract class AbstractDataSource
    {
        #region Public Data Source Events

        /// <summary>
        /// Data source event, used to signal progress messages, not exceptions.
        /// </summary>
        public event StatusEventHandler StatusEvent;

        /// <summary>
        /// Used to signal a message event to subscribers.
        /// </summary>
        public delegate void StatusEventHandler(object sender, DataSourceEventArgs e);

        #endregion

        #region Private Variables

        /// <summary>
        /// Keyed by product code; nothing in this class reads or writes it, so any caching must be
        /// added by a derived class.
        /// </summary>
        private Dictionary<IProductCode, HistoricalDataList> historicalCache = new Dictionary<IProductCode, HistoricalDataList>();
        protected FieldMappingList fieldMapping = new FieldMappingList();

        #endregion

        protected AbstractDataSource()
        {
        }

        /// <summary>
        /// Raises StatusEvent for progress text only; with no subscribers the message is dropped
        /// silently rather than queued.
        /// </summary>
        protected void SendMessage(string msg)
        {
            // Checking for null avoids a NullReferenceException when nobody has subscribed to
            // StatusEvent.
            if (StatusEvent != null)
            {
                DataSourceEventArgs arg = new DataSourceEventArgs(msg);
                StatusEvent(this, arg);
            }
        }

		/// <summary>
		/// Derived sources turn a regular expression match from their parsed text into a product
		/// code.
		/// </summary>
		protected abstract IProductCode GetProductCodeFromMatch(Match match);
    }
}
