#region Using Directives
using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
#endregion Using Directives

namespace RiskLib
{   
    #region Enumeration
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://schema.risklib.example/RiskLib-1-0.xsd")]
    public enum FieldNameEnum {
        RiskLibCode,

        ISIN,

        ChineseName,

        EnglishName,

        LocalName,

        BloombergTicker,

        BloombergUniqueCode,

        ReutersCode,

        Currency,

        ExchangeCode,

        EquityPrimaryExchangeCode,

        Issuer,

        IssuerTicker,

        LastUpdate,

        UnderlyingBloombergUnique,

        Status,

        MarketStatus,

        Sector,

        IndustryGroup,

        IndustrySubGroup,

        IndustrySubGroupNum,

        TypeId,

        IsActive,

        IsGetRealTimeData,

        IsGetHistoricalData,

        LastGetHistoricalDataTime,

        MaxHistoricalDataDate,

        HourGetHistoricalData,

        BlpDesNotes,

        CreateTime,

        DataDate,

        DataTime,

        OpenPrice,

        HighPrice,

        LowPrice,

        LastPrice,

        ClosePrice,

        Volume,

        VolumeAvg50Days,

        VWAP,

        OpenInterest,

        DailyChange,

        OriginalClose,

        CallImpliedVolatility,

        PutImpliedVolatility,

        Volatility260Days,

        TimeToMaturity,

        BidPrice,

        AskPrice,

        CompanyWebURL,

        OutstandingShares,

        OutstandingSharesDate,

        HasConvertibles,

        HasOptions,

        LastSplitDate=54,

        LastSplitRatio,

        NextSplitDate,

        NextSplitRatio,

        LastDividendDate,

        LastDividendRatio,

        NextDividendDate,

        NextDividendRatio,

        RoundLot=62,

        IssueDate=63,

        Maturity,

        CouponType,

        Coupon,

        FloatingIndex,

        FloatingSpread,

        PaymentFrequency,

        RatingBloombergComposite,

        RatingSP,

        RatingMoodys,

        RatingFitch,

        RatingTCRI,

        RatingLocal,

        NextCouponDate,

        ConversionPrice,

        NextPutDate,

        NextPutPrice,

        Parity,

        Redemption,

        NextResetDate,

        IsEstimatedCoupon,

        FloatingConvention,

        FixedMethod,

        PrevFloatingCoupon,

        ResetIndex,

        FirstSettleDate,

        FirstCouponDate,

        DayCountDescription,

        AmountOutstanding,

        AmountIssued,

        ParAmount,

        ConversionStartDate,

        ConversionEndDate,

        IssuePrice,

        Tenor,

        StartTradingDate,

        EndTradingDate,

        OptionsAvailable=100,

        OptionsTrading,

        CheapestToDeliverISIN,

        CheapestToDeliver,

        FirstDeliveryDate,

        LastDeliveryDate,

        IsCashSettled,

        DeliverableBondsISIN,

        MonthlyGenericTicker,

        ConvertibleUntil,

        CommonStockISIN,

        UnderlyingSpot,

        ContractSize,

        Strike,

        ExpiryDate,

        ExerciseDate,

        ExerciseType,

        ExoticType,

        IntrinsicValue,

        Multiplier,

        TheoraticalValue,

        Delta,

        Gamma,

        Theta,

        Vega,

        HedgeRatio,

        CallPutType,

        OptionType,

        IssueMinimumExercise,

        CurrentMinimumExercise,

        WarrantIssueAmount,

        WarrantIsCovered,

        WarrantIssuePrice,

        WarrantUnderlyingISIN,

        WarrantSharesPerWarrant,

        WarrantCallPut,

        WarrantExercisePrice,

        WarrantExerciseDate,

        RiskFree,

        MaturityYears,

        Price,

        AdjClose,

        DailyReturn,

        AccruedCoupon,

        AccruedInterest,

        AccruedInterestResetPrice,

        AverageExposure,

        BucketedCreditSpreadSensitivity,

        BucketedDefaultProbabilitySensitivity,

        BucketedInterestRateConvexity,

        BucketedInterestRateSensitivity,

        BucketedInterestRateVolatilitySensitivity,

        BucketedRecoveryRateSensitivity,

        CalculatedStrike,

        CAPMBeta,

        Cash,

        CashEquivalent,

        CashEquivalentLocalCurrency,

        CleanGrossCurrentMarketPrice,

        CleanGrossResetPrice,

        CleanNetCurrentMarketPrice,

        CleanNetResetPrice,

        ConvexityAdjustment,

        CreditSpread,

        CurrentNotional,

        DEAR,

        DirtyGrossCurrentMarketPrice,

        DirtyGrossResetPrice,

        DirtyNetCurrentMarketPrice,

        DirtyNetResetPrice,

        DividendYield,

        EconomicCapital,

        EquityAccrual,

        EVA,

        FundingOnRealizedGains,

        FXSpotSensitivity,

        ImpliedVolatility,

        InterestOnRealizedGains,

        JensensAlpha,

        LoanEquivalent,

        MarginalRisk,

        MarketQuote,

        ModifiedSharpeRatio,

        NPV,

        NPVLocalCurrency,

        NumberOfUnderlyingSecurities,

        ParallelShiftCreditSpreadSensitivity,

        ParallelShiftDefaultProbabilitySensitivity,

        ParallelShiftInterestRateSensitivity,

        ParallelShiftInterestRateVolatilitySensitivity,

        ParallelShiftRecoveryRateSensitivity,

        PayNPV,

        PeakExposure,

        RAROC,

        RealizedTradingGains,

        RealizedVariance,

        ReceiveNPV,

        RecoveryRate,

        RegulatoryCapital,

        ReturnOnEconomicCapital,

        ReturnOnRegulatoryCapital,

        RiskConcentration,

        ROA,

        RORAC,

        SettlementFxRate,

        SharpeRatio,

        SortinoRatio,

        TransactedGrossPrice,

        TransactedNetPrice,

        TreatedRate,

        TreynorRatio,

        ValuationDateChangeSensitivity,

        VAR,

        Volatility,
    }
    
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [Serializable()]
    [XmlTypeAttribute(Namespace="http://schema.risklib.example/RiskLib-1-0.xsd")]
    [XmlRootAttribute("exchange", Namespace="http://schema.risklib.example/RiskLib-1-0.xsd", IsNullable=false)]
    public enum ExchangeCodeEnum {
        
        /// <remarks/>
        AFET,
        
        /// <remarks/>
        ALTX,
        
        /// <remarks/>
        ALXA,
        
        /// <remarks/>
        ALXB,
        
        /// <remarks/>
        ALXP,
        
        /// <remarks/>
        AMTS,
        
        /// <remarks/>
        ARCX,
        
        /// <remarks/>
        AWBX,
        
        /// <remarks/>
        AWEX,
        
        /// <remarks/>
        BATS,
        
        /// <remarks/>
        BCFS,
        
        /// <remarks/>
        BCSE,
        
        /// <remarks/>
        BEEX,
        
        /// <remarks/>
        BERA,
        
        /// <remarks/>
        BERB,
        
        /// <remarks/>
        BGCF,
        
        /// <remarks/>
        BGCI,
        
        /// <remarks/>
        BIDS,
        
        /// <remarks/>
        BLOX,
        
        /// <remarks/>
        BLPX,
        
        /// <remarks/>
        BLTD,
        
        /// <remarks/>
        BMFM,
        
        /// <remarks/>
        BMTS,
        
        /// <remarks/>
        BNDD,
        
        /// <remarks/>
        BOND,
        
        /// <remarks/>
        BOSC,
        
        /// <remarks/>
        BSEX,
        
        /// <remarks/>
        BTEC,
        
        /// <remarks/>
        BTEE,
        
        /// <remarks/>
        BVCA,
        
        /// <remarks/>
        CANX,
        
        /// <remarks/>
        CAZE,
        
        /// <remarks/>
        CBSX,
        
        /// <remarks/>
        CCFE,
        
        /// <remarks/>
        CCFX,
        
        /// <remarks/>
        CCLX,
        
        /// <remarks/>
        CCO2,
        
        /// <remarks/>
        CETO,
        
        /// <remarks/>
        CHIC,
        
        /// <remarks/>
        CHIX,
        
        /// <remarks/>
        CMTS,
        
        /// <remarks/>
        CRDL,
        
        /// <remarks/>
        CXRT,
        
        /// <remarks/>
        DAMP,
        
        /// <remarks/>
        DGCX,
        
        /// <remarks/>
        DIFX,
        
        /// <remarks/>
        DKTC,
        
        /// <remarks/>
        DSMD,
        
        /// <remarks/>
        DUMX,
        
        /// <remarks/>
        DUSA,
        
        /// <remarks/>
        DUSB,
        
        /// <remarks/>
        DUSC,
        
        /// <remarks/>
        ECAG,
        
        /// <remarks/>
        EDGA,
        
        /// <remarks/>
        EDGX,
        
        /// <remarks/>
        EMTF,
        
        /// <remarks/>
        EMTS,
        
        /// <remarks/>
        ENAX,
        
        /// <remarks/>
        ENXL,
        
        /// <remarks/>
        ETFP,
        
        /// <remarks/>
        ETLX,
        
        /// <remarks/>
        EUWX,
        
        /// <remarks/>
        EXAA,
        
        /// <remarks/>
        EXPA,
        
        /// <remarks/>
        FAIR,
        
        /// <remarks/>
        FCBT,
        
        /// <remarks/>
        FCME,
        
        /// <remarks/>
        FISH,
        
        /// <remarks/>
        FMTS,
        
        /// <remarks/>
        FNSE,
        
        /// <remarks/>
        FRRF,
        
        /// <remarks/>
        FSHX,
        
        /// <remarks/>
        FXMT,
        
        /// <remarks/>
        GEMX,
        
        /// <remarks/>
        GFIC,
        
        /// <remarks/>
        GFIF,
        
        /// <remarks/>
        GFIN,
        
        /// <remarks/>
        GMTS,
        
        /// <remarks/>
        GXMA,
        
        /// <remarks/>
        HAMA,
        
        /// <remarks/>
        HAMB,
        
        /// <remarks/>
        HANA,
        
        /// <remarks/>
        HANB,
        
        /// <remarks/>
        HDAT,
        
        /// <remarks/>
        HEGX,
        
        /// <remarks/>
        HMTF,
        
        /// <remarks/>
        HSTC,
        
        /// <remarks/>
        ICAH,
        
        /// <remarks/>
        ICAP,
        
        /// <remarks/>
        ICEL,
        
        /// <remarks/>
        ICEN,
        
        /// <remarks/>
        ICSE,
        
        /// <remarks/>
        IEPA,
        
        /// <remarks/>
        IMTS,
        
        /// <remarks/>
        ISEC,
        
        /// <remarks/>
        ISEX,
        
        /// <remarks/>
        ITGI,
        
        /// <remarks/>
        JADX,
        
        /// <remarks/>
        JASR,
        
        /// <remarks/>
        KMTS,
        
        /// <remarks/>
        LEVL,
        
        /// <remarks/>
        LIQU,
        
        /// <remarks/>
        LMTS,
        
        /// <remarks/>
        LPPM,
        
        /// <remarks/>
        MABX,
        
        /// <remarks/>
        MACX,
        
        /// <remarks/>
        MAEL,
        
        /// <remarks/>
        MATN,
        
        /// <remarks/>
        MDIP,
        
        /// <remarks/>
        MFGL,
        
        /// <remarks/>
        MFOX,
        
        /// <remarks/>
        MLXB,
        
        /// <remarks/>
        MOTX,
        
        /// <remarks/>
        MTAA,
        
        /// <remarks/>
        MTAX,
        
        /// <remarks/>
        MTSA,
        
        /// <remarks/>
        MTSC,
        
        /// <remarks/>
        MTSD,
        
        /// <remarks/>
        MTSF,
        
        /// <remarks/>
        MTSG,
        
        /// <remarks/>
        MTSM,
        
        /// <remarks/>
        MTSP,
        
        /// <remarks/>
        MTSS,
        
        /// <remarks/>
        MUNA,
        
        /// <remarks/>
        MUNB,
        
        /// <remarks/>
        MVCX,
        
        /// <remarks/>
        MYTR,
        
        /// <remarks/>
        NDEX,
        
        /// <remarks/>
        NLPX,
        
        /// <remarks/>
        NMCE,
        
        /// <remarks/>
        NMTF,
        
        /// <remarks/>
        NMTS,
        
        /// <remarks/>
        NNCS,
        
        /// <remarks/>
        NORX,
        
        /// <remarks/>
        NOTC,
        
        /// <remarks/>
        NSXB,
        
        /// <remarks/>
        NYFX,
        
        /// <remarks/>
        NZFX,
        
        /// <remarks/>
        OMEL,
        
        /// <remarks/>
        OMGA,
        
        /// <remarks/>
        OMIP,
        
        /// <remarks/>
        OPEX,
        
        /// <remarks/>
        OTCX,
        
        /// <remarks/>
        PCDS,
        
        /// <remarks/>
        PFTS,
        
        /// <remarks/>
        PINX,
        
        /// <remarks/>
        PIPE,
        
        /// <remarks/>
        PLPX,
        
        /// <remarks/>
        PURE,
        
        /// <remarks/>
        QMTS,
        
        /// <remarks/>
        QWIX,
        
        /// <remarks/>
        RMTS,
        
        /// <remarks/>
        ROCO,
        
        /// <remarks/>
        RPWC,
        
        /// <remarks/>
        RTSL,
        
        /// <remarks/>
        RTSX,
        
        /// <remarks/>
        SEDX,
        
        /// <remarks/>
        SGEX,
        
        /// <remarks/>
        SHAR,
        
        /// <remarks/>
        SMTS,
        
        /// <remarks/>
        SPEC,
        
        /// <remarks/>
        SSOB,
        
        /// <remarks/>
        STUA,
        
        /// <remarks/>
        STUB,
        
        /// <remarks/>
        SWAP,
        
        /// <remarks/>
        TBEN,
        
        /// <remarks/>
        TBLA,
        
        /// <remarks/>
        TCDS,
        
        /// <remarks/>
        TFEX,
        
        /// <remarks/>
        TFSG,
        
        /// <remarks/>
        TFSS,
        
        /// <remarks/>
        TFSV,
        
        /// <remarks/>
        THRD,
        
        /// <remarks/>
        TMTS,
        
        /// <remarks/>
        TNLA,
        
        /// <remarks/>
        TNLB,
        
        /// <remarks/>
        TPIE,
        
        /// <remarks/>
        TPIM,
        
        /// <remarks/>
        TREU,
        
        /// <remarks/>
        TRQX,
        
        /// <remarks/>
        TRWB,
        
        /// <remarks/>
        UKPX,
        
        /// <remarks/>
        UMTS,
        
        /// <remarks/>
        URCE,
        
        /// <remarks/>
        VMTS,
        
        /// <remarks/>
        VPXB,
        
        /// <remarks/>
        VRXP,
        
        /// <remarks/>
        WBAH,
        
        /// <remarks/>
        WBDM,
        
        /// <remarks/>
        WBGF,
        
        /// <remarks/>
        WCLK,
        
        /// <remarks/>
        WQXL,
        
        /// <remarks/>
        XA1X,
        
        /// <remarks/>
        XADE,
        
        /// <remarks/>
        XADF,
        
        /// <remarks/>
        XADS,
        
        /// <remarks/>
        XALG,
        
        /// <remarks/>
        XALT,
        
        /// <remarks/>
        XAMM,
        
        /// <remarks/>
        XAMS,
        
        /// <remarks/>
        XAPI,
        
        /// <remarks/>
        XARM,
        
        /// <remarks/>
        XASE,
        
        /// <remarks/>
        XASM,
        
        /// <remarks/>
        XASX,
        
        /// <remarks/>
        XATH,
        
        /// <remarks/>
        XBAA,
        
        /// <remarks/>
        XBAB,
        
        /// <remarks/>
        XBAH,
        
        /// <remarks/>
        XBAN,
        
        /// <remarks/>
        XBAR,
        
        /// <remarks/>
        XBBJ,
        
        /// <remarks/>
        XBCC,
        
        /// <remarks/>
        XBCL,
        
        /// <remarks/>
        XBCM,
        
        /// <remarks/>
        XBCV,
        
        /// <remarks/>
        XBCX,
        
        /// <remarks/>
        XBDA,
        
        /// <remarks/>
        XBEL,
        
        /// <remarks/>
        XBER,
        
        /// <remarks/>
        XBES,
        
        /// <remarks/>
        XBEY,
        
        /// <remarks/>
        XBIL,
        
        /// <remarks/>
        XBKF,
        
        /// <remarks/>
        XBKK,
        
        /// <remarks/>
        XBLB,
        
        /// <remarks/>
        XBMF,
        
        /// <remarks/>
        XBMK,
        
        /// <remarks/>
        XBNV,
        
        /// <remarks/>
        XBOG,
        
        /// <remarks/>
        XBOL,
        
        /// <remarks/>
        XBOM,
        
        /// <remarks/>
        XBOS,
        
        /// <remarks/>
        XBOT,
        
        /// <remarks/>
        XBOX,
        
        /// <remarks/>
        XBRA,
        
        /// <remarks/>
        XBRD,
        
        /// <remarks/>
        XBRM,
        
        /// <remarks/>
        XBRN,
        
        /// <remarks/>
        XBRT,
        
        /// <remarks/>
        XBRU,
        
        /// <remarks/>
        XBRV,
        
        /// <remarks/>
        XBSD,
        
        /// <remarks/>
        XBSE,
        
        /// <remarks/>
        XBSP,
        
        /// <remarks/>
        XBUD,
        
        /// <remarks/>
        XBUE,
        
        /// <remarks/>
        XBUL,
        
        /// <remarks/>
        XBVC,
        
        /// <remarks/>
        XBVR,
        
        /// <remarks/>
        XCAI,
        
        /// <remarks/>
        XCAL,
        
        /// <remarks/>
        XCAR,
        
        /// <remarks/>
        XCAS,
        
        /// <remarks/>
        XCAY,
        
        /// <remarks/>
        XCBF,
        
        /// <remarks/>
        XCBO,
        
        /// <remarks/>
        XCBT,
        
        /// <remarks/>
        XCCX,
        
        /// <remarks/>
        XCEC,
        
        /// <remarks/>
        XCET,
        
        /// <remarks/>
        XCFE,
        
        /// <remarks/>
        XCFF,
        
        /// <remarks/>
        XCGS,
        
        /// <remarks/>
        XCHG,
        
        /// <remarks/>
        XCHI,
        
        /// <remarks/>
        XCIE,
        
        /// <remarks/>
        XCIS,
        
        /// <remarks/>
        XCME,
        
        /// <remarks/>
        XCNF,
        
        /// <remarks/>
        XCNQ,
        
        /// <remarks/>
        XCOL,
        
        /// <remarks/>
        XCOR,
        
        /// <remarks/>
        XCSE,
        
        /// <remarks/>
        XCUE,
        
        /// <remarks/>
        XCYS,
        
        /// <remarks/>
        XDAR,
        
        /// <remarks/>
        XDCE,
        
        /// <remarks/>
        XDES,
        
        /// <remarks/>
        XDFB,
        
        /// <remarks/>
        XDFM,
        
        /// <remarks/>
        XDHA,
        
        /// <remarks/>
        XDMI,
        
        /// <remarks/>
        XDPA,
        
        /// <remarks/>
        XDRF,
        
        /// <remarks/>
        XDUB,
        
        /// <remarks/>
        XDUS,
        
        /// <remarks/>
        XEAS,
        
        /// <remarks/>
        XECS,
        
        /// <remarks/>
        XEDX,
        
        /// <remarks/>
        XEEE,
        
        /// <remarks/>
        XEMD,
        
        /// <remarks/>
        XETR,
        
        /// <remarks/>
        XEUB,
        
        /// <remarks/>
        XEUC,
        
        /// <remarks/>
        XEUE,
        
        /// <remarks/>
        XEUI,
        
        /// <remarks/>
        XEUP,
        
        /// <remarks/>
        XEUR,
        
        /// <remarks/>
        XEUS,
        
        /// <remarks/>
        XFKA,
        
        /// <remarks/>
        XFND,
        
        /// <remarks/>
        XFNX,
        
        /// <remarks/>
        XFRA,
        
        /// <remarks/>
        XGAT,
        
        /// <remarks/>
        XGEM,
        
        /// <remarks/>
        XGHA,
        
        /// <remarks/>
        XGSE,
        
        /// <remarks/>
        XGTG,
        
        /// <remarks/>
        XGUA,
        
        /// <remarks/>
        XHAM,
        
        /// <remarks/>
        XHAN,
        
        /// <remarks/>
        XHCE,
        
        /// <remarks/>
        XHEL,
        
        /// <remarks/>
        XHER,
        
        /// <remarks/>
        XHKF,
        
        /// <remarks/>
        XHKG,
        
        /// <remarks/>
        XHON,
        
        /// <remarks/>
        XIAB,
        
        /// <remarks/>
        XIBE,
        
        /// <remarks/>
        XICE,
        
        /// <remarks/>
        XIEX,
        
        /// <remarks/>
        XIMA,
        
        /// <remarks/>
        XIMC,
        
        /// <remarks/>
        XIMM,
        
        /// <remarks/>
        XIOM,
        
        /// <remarks/>
        XIQS,
        
        /// <remarks/>
        XISL,
        
        /// <remarks/>
        XIST,
        
        /// <remarks/>
        XISX,
        
        /// <remarks/>
        XJAM,
        
        /// <remarks/>
        XJAS,
        
        /// <remarks/>
        XJKT,
        
        /// <remarks/>
        XJNB,
        
        /// <remarks/>
        XJSE,
        
        /// <remarks/>
        XKAC,
        
        /// <remarks/>
        XKAR,
        
        /// <remarks/>
        XKAZ,
        
        /// <remarks/>
        XKBT,
        
        /// <remarks/>
        XKCE,
        
        /// <remarks/>
        XKFE,
        
        /// <remarks/>
        XKHA,
        
        /// <remarks/>
        XKHR,
        
        /// <remarks/>
        XKIE,
        
        /// <remarks/>
        XKIS,
        
        /// <remarks/>
        XKLS,
        
        /// <remarks/>
        XKOS,
        
        /// <remarks/>
        XKRX,
        
        /// <remarks/>
        XKSE,
        
        /// <remarks/>
        XKUW,
        
        /// <remarks/>
        XLAH,
        
        /// <remarks/>
        XLAT,
        
        /// <remarks/>
        XLBM,
        
        /// <remarks/>
        XLFX,
        
        /// <remarks/>
        XLIF,
        
        /// <remarks/>
        XLIM,
        
        /// <remarks/>
        XLIS,
        
        /// <remarks/>
        XLIT,
        
        /// <remarks/>
        XLJS,
        
        /// <remarks/>
        XLJU,
        
        /// <remarks/>
        XLME,
        
        /// <remarks/>
        XLOF,
        
        /// <remarks/>
        XLON,
        
        /// <remarks/>
        XLUS,
        
        /// <remarks/>
        XLUX,
        
        /// <remarks/>
        XMAB,
        
        /// <remarks/>
        XMAD,
        
        /// <remarks/>
        XMAE,
        
        /// <remarks/>
        XMAL,
        
        /// <remarks/>
        XMAN,
        
        /// <remarks/>
        XMAP,
        
        /// <remarks/>
        XMAT,
        
        /// <remarks/>
        XMAU,
        
        /// <remarks/>
        XMCE,
        
        /// <remarks/>
        XMDG,
        
        /// <remarks/>
        XMDS,
        
        /// <remarks/>
        XMEF,
        
        /// <remarks/>
        XMER,
        
        /// <remarks/>
        XMEV,
        
        /// <remarks/>
        XMEX,
        
        /// <remarks/>
        XMGE,
        
        /// <remarks/>
        XMIC,
        
        /// <remarks/>
        XMLI,
        
        /// <remarks/>
        XMNT,
        
        /// <remarks/>
        XMNX,
        
        /// <remarks/>
        XMOD,
        
        /// <remarks/>
        XMOL,
        
        /// <remarks/>
        XMON,
        
        /// <remarks/>
        XMOS,
        
        /// <remarks/>
        XMRV,
        
        /// <remarks/>
        XMSW,
        
        /// <remarks/>
        XMTB,
        
        /// <remarks/>
        XMUN,
        
        /// <remarks/>
        XMUS,
        
        /// <remarks/>
        XMVL,
        
        /// <remarks/>
        XNAF,
        
        /// <remarks/>
        XNAI,
        
        /// <remarks/>
        XNAM,
        
        /// <remarks/>
        XNAS,
        
        /// <remarks/>
        XNCD,
        
        /// <remarks/>
        XNCM,
        
        /// <remarks/>
        XNCO,
        
        /// <remarks/>
        XNDQ,
        
        /// <remarks/>
        XNEC,
        
        /// <remarks/>
        XNEP,
        
        /// <remarks/>
        XNEW,
        
        /// <remarks/>
        XNGM,
        
        /// <remarks/>
        XNGO,
        
        /// <remarks/>
        XNGS,
        
        /// <remarks/>
        XNIM,
        
        /// <remarks/>
        XNKS,
        
        /// <remarks/>
        XNMS,
        
        /// <remarks/>
        XNSA,
        
        /// <remarks/>
        XNSE,
        
        /// <remarks/>
        XNYF,
        
        /// <remarks/>
        XNYM,
        
        /// <remarks/>
        XNYS,
        
        /// <remarks/>
        XNZE,
        
        /// <remarks/>
        XOAM,
        
        /// <remarks/>
        XOAS,
        
        /// <remarks/>
        XOCH,
        
        /// <remarks/>
        XODE,
        
        /// <remarks/>
        XOPV,
        
        /// <remarks/>
        XOSE,
        
        /// <remarks/>
        XOSJ,
        
        /// <remarks/>
        XOSL,
        
        /// <remarks/>
        XOTC,
        
        /// <remarks/>
        XPAE,
        
        /// <remarks/>
        XPAR,
        
        /// <remarks/>
        XPBT,
        
        /// <remarks/>
        XPET,
        
        /// <remarks/>
        XPHL,
        
        /// <remarks/>
        XPHO,
        
        /// <remarks/>
        XPHS,
        
        /// <remarks/>
        XPIC,
        
        /// <remarks/>
        XPLU,
        
        /// <remarks/>
        XPOM,
        
        /// <remarks/>
        XPOR,
        
        /// <remarks/>
        XPOS,
        
        /// <remarks/>
        XPOW,
        
        /// <remarks/>
        XPRA,
        
        /// <remarks/>
        XPRI,
        
        /// <remarks/>
        XPTY,
        
        /// <remarks/>
        XQMH,
        
        /// <remarks/>
        XQUI,
        
        /// <remarks/>
        XRAS,
        
        /// <remarks/>
        XRBM,
        
        /// <remarks/>
        XRIS,
        
        /// <remarks/>
        XRMZ,
        
        /// <remarks/>
        XROS,
        
        /// <remarks/>
        XROV,
        
        /// <remarks/>
        XROX,
        
        /// <remarks/>
        XRTR,
        
        /// <remarks/>
        XRUS,
        
        /// <remarks/>
        XSAF,
        
        /// <remarks/>
        XSAM,
        
        /// <remarks/>
        XSAP,
        
        /// <remarks/>
        XSAT,
        
        /// <remarks/>
        XSAU,
        
        /// <remarks/>
        XSCE,
        
        /// <remarks/>
        XSES,
        
        /// <remarks/>
        XSFA,
        
        /// <remarks/>
        XSFE,
        
        /// <remarks/>
        XSGE,
        
        /// <remarks/>
        XSGO,
        
        /// <remarks/>
        XSHE,
        
        /// <remarks/>
        XSHG,
        
        /// <remarks/>
        XSIB,
        
        /// <remarks/>
        XSIC,
        
        /// <remarks/>
        XSIM,
        
        /// <remarks/>
        XSPS,
        
        /// <remarks/>
        XSRM,
        
        /// <remarks/>
        XSSE,
        
        /// <remarks/>
        XSTC,
        
        /// <remarks/>
        XSTE,
        
        /// <remarks/>
        XSTO,
        
        /// <remarks/>
        XSTU,
        
        /// <remarks/>
        XSUR,
        
        /// <remarks/>
        XSVA,
        
        /// <remarks/>
        XSWA,
        
        /// <remarks/>
        XSWX,
        
        /// <remarks/>
        XTAA,
        
        /// <remarks/>
        XTAE,
        
        /// <remarks/>
        XTAF,
        
        /// <remarks/>
        XTAI,
        
        /// <remarks/>
        XTAL,
        
        /// <remarks/>
        XTAR,
        
        /// <remarks/>
        XTEH,
        
        /// <remarks/>
        XTFF,
        
        /// <remarks/>
        XTIR,
        
        /// <remarks/>
        XTK1,
        
        /// <remarks/>
        XTK2,
        
        /// <remarks/>
        XTKO,
        
        /// <remarks/>
        XTKS,
        
        /// <remarks/>
        XTKT,
        
        /// <remarks/>
        XTLX,
        
        /// <remarks/>
        XTNX,
        
        /// <remarks/>
        XTRN,
        
        /// <remarks/>
        XTRZ,
        
        /// <remarks/>
        XTSE,
        
        /// <remarks/>
        XTSX,
        
        /// <remarks/>
        XTUC,
        
        /// <remarks/>
        XTUN,
        
        /// <remarks/>
        XTUR,
        
        /// <remarks/>
        XUAX,
        
        /// <remarks/>
        XUGA,
        
        /// <remarks/>
        XUKR,
        
        /// <remarks/>
        XULA,
        
        /// <remarks/>
        XUNI,
        
        /// <remarks/>
        XVAL,
        
        /// <remarks/>
        XVES,
        
        /// <remarks/>
        XVIA,
        
        /// <remarks/>
        XVPA,
        
        /// <remarks/>
        XVTX,
        
        /// <remarks/>
        XWAR,
        
        /// <remarks/>
        XWCE,
        
        /// <remarks/>
        XXXX,
        
        /// <remarks/>
        XYIE,
        
        /// <remarks/>
        XZAG,
        
        /// <remarks/>
        XZCE,
        
        /// <remarks/>
        XZIM,
        
        /// <remarks/>
        YLDX,
        
        /// <remarks/>
        ZOBX,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://schema.risklib.example/RiskLib-1-0.xsd")]
    public enum LanguageEnum {
        
        /// <remarks/>
        en,
        
        /// <remarks/>
        zh,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://schema.risklib.example/RiskLib-1-0.xsd")]
    public enum ProductCodeTypeEnum {
        
        /// <remarks/>
        RiskLib,
        
        /// <remarks/>
        Local,
        
        /// <remarks/>
        Bloomberg,
        
        /// <remarks/>
        BloombergUnique,
        
        /// <remarks/>
        Reuters,
        
        /// <remarks/>
        ISIN,
        
        /// <remarks/>
        CUSIP,
        
        /// <remarks/>
        Display,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://schema.risklib.example/RiskLib-1-0.xsd")]
    public enum ProductTypeEnum {
        
        /// <remarks/>
        Stock,
        
        /// <remarks/>
        Future,
        
        /// <remarks/>
        Warrant,
        
        /// <remarks/>
        ETF,
        
        /// <remarks/>
        MutualFund,
        
        /// <remarks/>
        ABS,
        
        /// <remarks/>
        Currency,
        
        /// <remarks/>
        ConvertibleBond,
        
        /// <remarks/>
        GovernmentBond,
        
        /// <remarks/>
        FinancialBond,
        
        /// <remarks/>
        CorporateBond,
        
        /// <remarks/>
        Futures,
        
        /// <remarks/>
        ListedOption,
        
        /// <remarks/>
        Index,
        
        /// <remarks/>
        FX,
        
        /// <remarks/>
        ForwardPoint,
        
        /// <remarks/>
        InterestRate,
        
        /// <remarks/>
        ForwardRate,
        
        /// <remarks/>
        FpML,
        
        /// <remarks/>
        Unknown,
    }
    #endregion
}
