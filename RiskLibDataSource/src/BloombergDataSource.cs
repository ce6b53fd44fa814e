/*
 * Connects to a Bloomberg API server and turns its reference, historical and streaming replies
 * into RiskLib lists and events. Construction stores host and port and calls isOk, which starts
 * the request session, opens //blp/refdata and rebuilds the inherited fieldMapping from
 * FundamentalFields and HistoricalFields. GetHistoricalData and GetFundamentalData send one
 * request for one security on that session. They block on NextEvent until the final RESPONSE event
 * and hand each reply message to ProcessHistoricalData or ProcessFundamentalData, which fill the
 * list and raise HistoricalDataEvent or FundamentalDataEvent. Subscribe starts a second session
 * whose events go to processEvent, which turns LAST_PRICE ticks into RealTimeDataEvent and prints
 * or forwards everything else.
 */
using System;
using System.Collections.Generic;
using RiskLib;
using Bloomberglp.Blpapi;
using System.Runtime.CompilerServices;

namespace RiskLib.DataSource
{
    public partial class BloombergDataSource : AbstractDataSource, IHistoricalSource, IHistoricalBase, IRealTimeSource, IFundamentalSource
    {
		#region BBG constants

		/// <summary>
		/// Element names read from subscription status messages by processSubscriptionStatus: the
		/// per-field exceptions with their field ids, and each reason with its category and
		/// description.
		/// </summary>
		static readonly Name EXCEPTIONS = new Name("exceptions");
		static readonly Name FIELD_ID = new Name("fieldId");
		static readonly Name REASON = new Name("reason");
		static readonly Name CATEGORY = new Name("category");
		static readonly Name DESCRIPTION = new Name("description");

		#endregion

		/// <summary>
		/// Connection target shared by both sessions: isOk builds the request session from it and
		/// Subscribe builds the real-time session from it.
		/// </summary>
		private string serverHost;
		private int serverPort;
		/// <summary>
		/// Request/response session for //blp/refdata, replaced by isOk on each call until one
		/// starts; GetHistoricalData and GetFundamentalData poll it with NextEvent, so it is
		/// created without an event handler.
		/// </summary>
		private Session session;
		/// <summary>
		/// Subscription session created by the first Subscribe call that gets this far; its events
		/// are pushed to processEvent instead of being polled.
		/// </summary>
		private Session rtSession;
		/// <summary>
		/// Maps each historical field to its Bloomberg mnemonic. ProcessHistoricalData reads each
		/// row's values by these names as they stand, while GetHistoricalData sends names taken
		/// from fieldMapping, which isOk copied from this list.
		/// </summary>
		private FieldMappingList historicalFields = new FieldMappingList
        {
            {FieldNameEnum.OpenPrice, "PX_OPEN"},
            {FieldNameEnum.HighPrice, "PX_HIGH"},
            {FieldNameEnum.LowPrice, "PX_LOW"},
            {FieldNameEnum.ClosePrice, "PX_LAST"},
            {FieldNameEnum.Volume, "PX_VOLUME"},
            {FieldNameEnum.Volatility, "VOLATILITY_260D_CALC"},
            {FieldNameEnum.BidPrice, "PX_BID"},
            {FieldNameEnum.AskPrice, "PX_ASK"},
            {FieldNameEnum.CallImpliedVolatility, "HIST_CALL_IMP_VOL"},
            {FieldNameEnum.PutImpliedVolatility, "HIST_PUT_IMP_VOL"},
            {FieldNameEnum.VWAP, "EQY_WEIGHTED_AVG_PX"}
        };
        /// <summary>
        /// Maps fundamental fields to Bloomberg mnemonics, some written with spaces. Before
        /// sending, spaces become underscores, so "Market Status" is requested as Market_Status,
        /// and GetFieldName maps the reply name back by the same rewrite, ignoring case. Subscribe
        /// also sends every value in this list as its field set.
        /// </summary>
        private FieldMappingList fundamentalFields = new FieldMappingList
        {
            {FieldNameEnum.ISIN, "ID_ISIN"},
            {FieldNameEnum.EnglishName, "NAME"},
            {FieldNameEnum.ChineseName, "Name_Chinese_Traditional"},
            {FieldNameEnum.Currency, "Crncy"},
            {FieldNameEnum.ExchangeCode, "Exch_Code"},
            {FieldNameEnum.EquityPrimaryExchangeCode, "Eqy_Prim_Exch"},
            {FieldNameEnum.Issuer, "Issuer"},
            {FieldNameEnum.IssuerTicker, "Issuer_PARENT_EQY_TICKER"},
            {FieldNameEnum.LastPrice, "PX_LAST"},
            {FieldNameEnum.BloombergUniqueCode, "ID_BB_UNIQUE"},
            {FieldNameEnum.MarketStatus, "Market Status"},
            {FieldNameEnum.UnderlyingBloombergUnique, "UNDL_ID_BB_UNIQUE"},
            {FieldNameEnum.Sector, "Industry_Sector"},
            {FieldNameEnum.IndustryGroup, "Industry_Group"},
            {FieldNameEnum.IndustrySubGroup, "Industry_SubGroup"},
            {FieldNameEnum.IndustrySubGroupNum, "Industry_SubGroup_Num"},
            {FieldNameEnum.BlpDesNotes, "DES Notes"},
            {FieldNameEnum.CompanyWebURL, "Company Web Address"},
            {FieldNameEnum.OutstandingShares, "Eqy Sh Out Actual"},
            {FieldNameEnum.OutstandingSharesDate, "Eqy Sh Out Dt"},
            {FieldNameEnum.HasConvertibles, "Has Convertibles"},
            {FieldNameEnum.HasOptions, "Eqy Opt Avail"},
            {FieldNameEnum.NextSplitDate, "Eqy Split Dt"},
            {FieldNameEnum.LastSplitRatio, "Eqy Split Ratio"},
            {FieldNameEnum.LastDividendDate, "Dvd Ex Dt"},
            {FieldNameEnum.LastDividendRatio, "Eqy Dvd Sh Last"},
            {FieldNameEnum.RoundLot, "PX_ROUND_LOT_SIZE"},
            {FieldNameEnum.IssueDate, "Issue Dt"},
            {FieldNameEnum.Maturity, "Maturity"},
            {FieldNameEnum.CouponType, "Cpn Typ"},
            {FieldNameEnum.Coupon, "Cpn"},
            {FieldNameEnum.FloatingSpread, "Flt Spread"},
            {FieldNameEnum.PaymentFrequency, "Cpn Freq"},
            {FieldNameEnum.RatingBloombergComposite, "Rtg BB Comp"},
            {FieldNameEnum.RatingSP, "Rtg Sp"},
            {FieldNameEnum.RatingMoodys, "Rtg Moody"},
            {FieldNameEnum.NextCouponDate, "Nxt Cpn Dt"},
            {FieldNameEnum.ConversionPrice, "Cv Cnvs Px"},
            {FieldNameEnum.NextPutDate, "Nxt Put Dt"},
            {FieldNameEnum.NextPutPrice, "Nxt Put Px"},
            {FieldNameEnum.Parity, "Cv Parity"},
            {FieldNameEnum.Redemption, "Redemp Val"},
            {FieldNameEnum.NextResetDate, "Nxt Refix Dt"},
            {FieldNameEnum.IsEstimatedCoupon, "Est Cpn Flag"},
            {FieldNameEnum.FloatingConvention, "Flt Cpn Convention"},
            {FieldNameEnum.FixedMethod, "Cpn Rate Fix Meth"},
            {FieldNameEnum.PrevFloatingCoupon, "Prev Flt Cpn"},
            {FieldNameEnum.ResetIndex, "Reset Idx"},
            {FieldNameEnum.FirstSettleDate, "First Settle Dt"},
            {FieldNameEnum.FirstCouponDate, "First Cpn Dt"},
            {FieldNameEnum.DayCountDescription, "Day Cnt Des"},
            {FieldNameEnum.AmountOutstanding, "Amt Outstanding"},
            {FieldNameEnum.AmountIssued, "Amt Issued"},
            {FieldNameEnum.ParAmount, "Par Amt"},
            {FieldNameEnum.ConversionStartDate, "Cv Start Dt"},
            {FieldNameEnum.ConvertibleUntil, "Cv Until"},
            {FieldNameEnum.IssuePrice, "Issue Px"},
            {FieldNameEnum.MaturityYears, "Yrs To Mty Issue"},
            {FieldNameEnum.WarrantUnderlyingISIN, "WRT_UNDL_ISIN"},
            {FieldNameEnum.WarrantIssueAmount, "WRT_ISSUE_AMT"},
            {FieldNameEnum.WarrantIssuePrice, "WRT_ISSUE_PRC"},
            {FieldNameEnum.WarrantIsCovered, "WRT_COVERED"},
            {FieldNameEnum.WarrantSharesPerWarrant, "WRT_SH_PER"},
            {FieldNameEnum.StartTradingDate, "OPT_FIRST_TRADE_DT"},
            {FieldNameEnum.ExpiryDate, "OPT_EXPIRE_DT"},
            {FieldNameEnum.Strike, "OPT_STRIKE_PX"},
            {FieldNameEnum.CallPutType, "OPT_PUT_CALL"},
            {FieldNameEnum.ExerciseType, "OPT_EXER_TYP"},
            {FieldNameEnum.EndTradingDate, "FUT_LAST_TRADE_DT"},
            {FieldNameEnum.CheapestToDeliverISIN, "FUT_CTD_ISIN"},
            {FieldNameEnum.CheapestToDeliver, "FUT_CTD"},
            {FieldNameEnum.FirstDeliveryDate, "FUT_DLV_DT_FIRST"},
            {FieldNameEnum.LastDeliveryDate, "FUT_DLV_DT_LAST"},
            {FieldNameEnum.IsCashSettled, "CASH_SETTLED"},
            {FieldNameEnum.DeliverableBondsISIN, "FUT_DLVRBLE_BNDS_ISINS"},
            {FieldNameEnum.MonthlyGenericTicker, "FUT_MONTHLY_GEN_TICKER"}
        };
        /// <summary>
        /// LastPrice maps to LAST_PRICE, the same mnemonic processSubscriptionDataEvent reads from
        /// each tick.
        /// </summary>
        private FieldMappingList realTimeFields = new FieldMappingList
        {
            {FieldNameEnum.LastPrice, "LAST_PRICE"}
        };

        /// <summary>
        /// True once session.Start succeeded; while it is false, each isOk call builds a fresh
        /// session and rebuilds fieldMapping.
        /// </summary>
        bool sessionStarted = false;

        /// <summary>
        /// Set only by Subscribe, once rtSession has started and opened //blp/mktdata.
        /// </summary>
        bool rtServiceOpened = false;

        /// <summary>
        /// Constructor for bloomberg data source.
        /// </summary>
        /// <param name="host">Usually 127.0.0.1</param>
        /// <param name="port">Usually 8194</param>
        public BloombergDataSource(string host, int port)
        {
            // Stored before isOk runs, because isOk builds its SessionOptions from these fields.
            serverHost = host;
            serverPort = port;
            // A source is only constructed once the request session has started; otherwise the
            // constructor throws and no object is returned.
            if(!isOk()) throw new Exception("No Bloomberg service found at "+host+":"+port);
        }

        /// <summary>
        /// Tests whether the bloomberg service is running.
        /// </summary>
        /// <returns>true if Bloomberg is running</returns>
        public bool isOk()
        {
            // Once started, later calls skip everything and return true, so fieldMapping is not
            // refreshed after HistoricalFields or FundamentalFields are replaced through their
            // setters.
            if (!sessionStarted)
            {
                SessionOptions sessionOptions = new SessionOptions();
                sessionOptions.ServerHost = serverHost;
                sessionOptions.ServerPort = serverPort;
                // A session that failed to start is dropped here and replaced by a new one on the
                // next call.
                session = new Session(sessionOptions);

                sessionStarted = session.Start();

                if (sessionStarted)
                {
                    // Opened only on a started session; the request methods later fetch the
                    // service by this same name.
                    session.OpenService("//blp/refdata");
                }

                // Add field mappings for fundamental and historical data

                fieldMapping.Clear();

                // Add all fundamental fields...
                foreach (FieldNameEnum fld in FundamentalFields.Keys)
                {
                    // Fundamental entries go in first, then historical ones; the mapping is
                    // rebuilt even when Start failed.
                    fieldMapping.Add(fld, FundamentalFields[fld]);
                }

                // Add all historical fields...
                foreach (FieldNameEnum fld in HistoricalFields.Keys)
                {
                    // With the initial lists no enum key repeats, so the merged mapping holds all
                    // of them; LastPrice and ClosePrice both end up mapped to PX_LAST.
                    fieldMapping.Add(fld, HistoricalFields[fld]);
                }
            }

            // Reports only the request session; the real-time session is not checked.
            return sessionStarted;
        }
        
        /// <summary>
        /// For the given field tag, get the field enumeration or throw an exception
        /// </summary>
        /// <param name="blpField">Bloomberg field tag - i.e. PX_LAST</param>
        /// <returns>FieldNameEnum = FieldNameEnum.LastPrice</returns>
        public FieldNameEnum GetFieldName(string blpField)
        {
            // Scans every mapping instead of a reverse lookup, comparing the mnemonic with spaces
            // turned into underscores and both sides lower-cased: reply name MARKET_STATUS matches
            // "Market Status" and returns MarketStatus. When two keys share a mnemonic, as
            // LastPrice and ClosePrice share PX_LAST, the first one in Keys order is returned.
            foreach (FieldNameEnum key in fieldMapping.Keys)
            {
                if (fieldMapping[key].Replace(" ", "_").ToLower() == blpField.ToLower())
                    return key;
            }
			// ProcessFundamentalData catches this for each element, reports it and skips that
			// field.
			throw new ArgumentOutOfRangeException("Bloomberg.GetFieldName(): No field matched " + blpField);
        }
        
		/// <summary>
        ///  Event handler for Bloomberg requests.  It demonstrates by
        ///    receiving Message-s and printing them.
        /// </summary>
        /// <param name="eventObj">Bloomberg event</param>
        /// <param name="session">Bloomberg session</param>
        public void processEvent(Event eventObj, Session session)
        {
            // Called by the real-time session for each event; any exception from the handlers
            // below is written to the console and goes no further.
            try
            {
                // Ticks and subscription status get their own handlers; every other event type is
                // forwarded as a status message.
                switch (eventObj.Type)
                {
                    case Event.EventType.SUBSCRIPTION_DATA: processSubscriptionDataEvent(eventObj, session); break;
                    case Event.EventType.SUBSCRIPTION_STATUS: processSubscriptionStatus(eventObj, session); break;
                    default: processMiscEvents(eventObj, session); break;
                }
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }
        }


        void processSubscriptionStatus(Event eventObj, Session session)
        {
            Console.WriteLine("Processing SUBSCRIPTION_STATUS");
            // Disposed in finally so the enumerator is released even when reading an element
            // throws.
            System.Collections.Generic.IEnumerator<Message> it = eventObj.GetMessages().GetEnumerator();
            try
            {
                while (it.MoveNext())
                {
                    Message message = it.Current;
                    // Subscribe sets each subscription's CorrelationID to its topic string, which
                    // is why this cast to string holds.
                    string topic = (string)message.CorrelationID.Object;
                    Console.WriteLine(DateTime.Now.ToString("s") + ": " + topic + " - " + message.MessageType);
                    // A reason element, when present, has its category and description printed.
                    if (message.HasElement(REASON))
                    {
                        Element reason = message.GetElement(REASON);
                        Console.WriteLine("\t" + reason.GetElement(CATEGORY).GetValueAsString() + ": " + reason.GetElement(DESCRIPTION).GetValueAsString());
                    }

                    // Each field-level exception prints the rejected field id and the category of
                    // its reason.
                    if (message.HasElement(EXCEPTIONS))
                    {
                        Element exceptions = message.GetElement(EXCEPTIONS);
                        for (int i = 0; i < exceptions.NumValues; i++)
                        {
                            Element exception = exceptions.GetValueAsElement(i);
                            Element field = exception.GetElement(FIELD_ID);
                            Element reason = exception.GetElement(REASON);

                            Console.WriteLine("\t" + field.GetValueAsString() + ": " + reason.GetElement(CATEGORY).GetValueAsString());
                        }
                    }

                    Console.WriteLine("");
                }
            }
            finally
            {
                if (it != null)
                {
                    it.Dispose();
                }
            }
        }

        void processSubscriptionDataEvent(Event eventObj, Session session)
        {
            Console.WriteLine("Processing SUBSCRIPTION_DATA");
            // Each message carries one update for one subscribed topic.
            System.Collections.Generic.IEnumerator<Message> it = eventObj.GetMessages().GetEnumerator();
            try
            {
                while (it.MoveNext())
                {
                    Message message = it.Current;
                    // TopicName is the Bloomberg code Subscribe used as the topic, so the product
                    // code raised below carries that string, not the caller's original
                    // IProductCode.
                    string topic = message.TopicName;
                    // Only LAST_PRICE is read; if this call throws, the remaining messages of this
                    // event are skipped and processEvent prints the exception.
                    double lastPrice = message.GetElementAsFloat64(new Name("LAST_PRICE"));

                    IProductCode productCode = new SimpleProductCode(topic);

                    RealTimeDataEventArgs args = new RealTimeDataEventArgs();
                    args.productCode = productCode;
                    args.fieldName = FieldNameEnum.LastPrice;
                    args.value = lastPrice;

                    // Raised once per message from inside the session's event callback, so
                    // RealTimeDataEvent subscribers run within that callback.
                    GotRealTimeData(args);
                }
            }
            finally
            {
                if (it != null)
                {
                    it.Dispose();
                }
            }
        }

        void processMiscEvents(Event eventObj, Session session)
        {
            System.Collections.Generic.IEnumerator<Message> it = eventObj.GetMessages().GetEnumerator();
            try
            {
                while (it.MoveNext())
                {
                    Message message = it.Current;
                    // Each message is reported through StatusEvent after a sortable local
                    // timestamp in yyyy-MM-ddTHH:mm:ss form, followed by its message type.
                    SendMessage(DateTime.Now.ToString("s") + ": " + message.MessageType + "\n");
                }
            }
            finally
            {
                if (it != null)
                {
                    it.Dispose();
                }
            }
        }

        /// <summary>
        /// Process a real time data element.
        /// </summary>
        /// <param name="element"></param>
        public void ProcessRealTimeData(Bloomberglp.Blpapi.Element element)
		{
			string x = element.ToString();
		}

        /// <summary>
        /// Process the fundamental data.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="product"></param>
        /// <returns></returns>
        public FundamentalDataList ProcessFundamentalData(Bloomberglp.Blpapi.Message msg, IProductCode product)
        {
            // Returned even when parsing fails, holding whatever fields were read before the
            // failure.
            FundamentalDataList list = new FundamentalDataList();

            try
            {
                // Only the first security in the reply is read; GetFundamentalData puts exactly
                // one security in each request.
                Element securityElements = (Element)msg.GetElement("securityData").GetValue(0);

                Element security = securityElements.GetElement("security");
                Element fieldData = securityElements.GetElement("fieldData");

                // With one fieldData value the elements are read once; on any further pass
                // existing keys are overwritten, so each recognised field still appears once.
                for (int i = 0; i < fieldData.NumValues; i++)
                {
                    foreach (Element element in fieldData.Elements)
                    {
                        try
                        {
                            FieldString fieldValue = new FieldString();
                            // The reply name is mapped back through GetFieldName, which throws for
                            // names it cannot match; the catch below reports and skips them.
                            FieldNameEnum fieldName = GetFieldName(element.Name.ToString());
                            // Every value is kept as its string form, whatever its Bloomberg type.
                            fieldValue.Data = element.GetValueAsString();
                            if (list.ContainsKey(fieldName))
                                list[fieldName] = fieldValue;
                            else
                                list.Add(fieldName, fieldValue);
                        }
                        catch (Exception elex)
                        {
                            SendMessage("Bloomberg.ProdcessFundamentalData(" + element.Name.ToString() + "): " + elex.Message);
                        }
                    }
                }

                // Signal subscribers that fundamental data has arrived
                FundamentalDataEventArgs args = new FundamentalDataEventArgs(list, "Got fundmantal for " + product.ProductCode);
                args.productCode = product;
                // Raised only after all fields are read; an earlier failure skips the event but
                // still returns the partial list.
                GotFundamentalData(args);
            }
            catch (Exception ex)
            {
                // Reported and not rethrown, so callers get a list even when the reply could not
                // be read.
                SendMessage("Bloomberg.ProdcessFundamentalData: " + ex.Message);
            }
			return list;
        }

        /// <summary>
        /// Subscribe to given codes for real time data.
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="fieldList"></param>
        /// <returns></returns>
        public bool Subscribe(string productCode, List<FieldNameEnum> fieldList)
        {
            // Wraps the string in a SimpleProductCode; the topic is later taken from its Bloomberg
            // code.
            List<IProductCode> productList = new List<IProductCode>();
            productList.Add(new SimpleProductCode(productCode));
            return Subscribe(productList, fieldList);
        }

        /// <summary>
        /// Subscribe to the given code for real time data.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public bool Subscribe(IProductCode code, List<FieldNameEnum> fields)
        {
            // Wraps the single code in a list for the list overload.
            List<IProductCode> productList = new List<IProductCode>();
            productList.Add(code);
            return Subscribe(productList, fields);
        }

        /// <summary>
        /// Subscribe to the given products for real time data on the fundamental fields
        /// </summary>
        /// <param name="productList"></param>
        /// <param name="fList"></param>
        /// <returns></returns>
        public bool Subscribe(List<IProductCode> productList, List<FieldNameEnum> fList)
        {
            // One real-time session carries every subscription: the first call that opens
            // //blp/mktdata makes it, and later calls add their topics to it.
            if (!rtServiceOpened)
            {
                // Runs until //blp/mktdata opens; after a failed open the next call starts yet
                // another session.
                SessionOptions sessionOptions = new SessionOptions();
                sessionOptions.ServerHost = serverHost;
                sessionOptions.ServerPort = serverPort;

                rtSession = new Session(sessionOptions, new Bloomberglp.Blpapi.EventHandler(processEvent));

                // A failed Start is only reported; the OpenService result below decides whether
                // the method returns false.
                bool status = rtSession.Start();
                if (!status)
                {
                    SendMessage(@"rtSession to Bloomberg not started.");
                }
                SendMessage("rtSession connected to " + sessionOptions.ServerHost + " started.");


                status = rtSession.OpenService("//blp/mktdata");

                if (!status)
                {
                    SendMessage("Failed to open //blp/mktdata");
                    return false;
                }
                // Set only after the service opened, so later calls reuse rtSession and just add
                // subscriptions.
                rtServiceOpened = true;
            }

            List<Subscription> subscriptionList = new List<Subscription>();
            List<string> fieldIDs = new List<string>();

            // The field set sent with every subscription is built from the values of
            // FundamentalFields.
            foreach (FieldNameEnum f in FundamentalFields.Keys)
            {
                fieldIDs.Add(FundamentalFields[f]);
            }

            foreach (IProductCode prod in productList)
            {
                // The topic is the product's Bloomberg code and doubles as the correlation id that
                // processSubscriptionStatus casts back to a string.
                string topic = prod.GetProductCode(ProductCodeTypeEnum.Bloomberg);
                subscriptionList.Add(new Subscription(topic, fieldIDs, new CorrelationID(topic)));
            }
        	// True means the subscriptions were sent; acceptance or rejection arrives later as
        	// SUBSCRIPTION_STATUS events.
        	rtSession.Subscribe(subscriptionList);
        	return true;
        }

        /// <summary>
        /// Used by the history subscription to deal with the data that came back from a call to
        /// BloombergDataSource->GetHistoricalData();
        /// </summary>
		/// <param name="msg"></param>
		/// <param name="productCode"></param>
		/// <returns></returns>
		public HistoricalDataList ProcessHistoricalData(Message msg, string productCode)
		{
			// Wraps the string so the list and its events carry an IProductCode.
			return ProcessHistoricalData(msg, new SimpleProductCode(productCode));
		}

		/// <summary>
        /// Used by the history subscription to deal with the data that came back from a call to
        /// BloombergDataSource->GetHistoricalData();
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="productCode"></param>
        public HistoricalDataList ProcessHistoricalData(Message msg, IProductCode productCode)
        {
            // The list is tied to the product; each row is added to it keyed by its date.
            HistoricalDataList list = new HistoricalDataList(productCode);

            try
            {
                Element securityDataElement = msg.GetElement("securityData");
                Element security = securityDataElement.GetElement("security");
                Element fieldData = securityDataElement.GetElement("fieldData");

                // Each fieldData value is one row of the series, one per day for the DAILY
                // requests GetHistoricalData builds.
                for (int i = 0; i < fieldData.NumValues; i++)
                {
                    Element fData = (Element)fieldData.GetValue(i);
                    HistoricalData data = new HistoricalData();
                    data.ProductCode = productCode;

                    Datetime date = fData.GetElementAsDate("date");
                    data.Date = date.ToSystemDateTime();

					
					// Every field in HistoricalFields is tried, not only the requested ones;
					// fields absent from a row are left out of that day's Values.
					foreach (FieldNameEnum fld in HistoricalFields.Keys)
					{
						try
						{
							// throws exception if the field is not in the returned data
							double val = fData.GetElementAsFloat64(HistoricalFields[fld]);
							data.Values.Add(fld, val);
						}
						catch { }
					}

                    // Each day's event is raised as soon as that day is built, before the whole
                    // list is returned.
                    HistoricalDataEventArgs args = new HistoricalDataEventArgs();
                    args.product = productCode;
                    args.Data = data;

					list.Add(data.Date, data);

                    GotHistoricalData(args);
                }
            }
            catch (Exception ex)
            {
                SendMessage("Bloomberg.ProdcessHistoicalData: " + ex.Message);
                // Unlike ProcessFundamentalData, a failure is reported and then passed on to the
                // caller.
                throw ex;
            }

			return list;
        }

        /// <summary>
        /// Get historical data for a given product (security) via the product's HistoricalFields list, and a Bloomberg subscription.
        /// </summary>
        /// <param name="product"></param>
        /// <returns>DataList with field mapping properly filled in</returns>
        public HistoricalDataList GetHistoricalData(IProduct product, System.DateTime startDate, DateTime endDate)
        {
            // Uses the product's own HistoricalFields list as the field set.
            return GetHistoricalData(product, product.HistoricalFields, startDate, endDate);
        }
        
        /// <summary>
        /// Get historical data for a given product (security) via the supplied FieldNameEnum list, and a Bloomberg subscription.
        /// </summary>
        /// <param name="product"></param>
        /// <param name="fieldList"></param>
        /// <returns></returns>
        public HistoricalDataList GetHistoricalData(IProduct product, List<FieldNameEnum> fieldList, DateTime startDate, DateTime endDate)
        {
            // The product's Bloomberg code comes back as a string, so this call goes straight to
            // the string overload.
            return GetHistoricalData(product.GetProductCode(ProductCodeTypeEnum.Bloomberg), fieldList, startDate, endDate);
        }

        /// <summary>
        /// Get historical data from bloomberg subscription for a given product code and field name list
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="fieldList"></param>
        /// <returns></returns>
        public HistoricalDataList GetHistoricalData(IProductCode productCode, List<FieldNameEnum> fieldList, DateTime startDate, DateTime endDate)
        {
            // Uses the ProductCode string as the requested security.
            return GetHistoricalData(productCode.ProductCode, fieldList, startDate, endDate);
        }
        
        /// <summary>
        /// Get historical data from bloomberg subscription for a given product code and field name list
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="fieldList"></param>
        /// <returns></returns>
        public HistoricalDataList GetHistoricalData(string productCode, List<FieldNameEnum> fieldList, DateTime startDate, DateTime endDate)
        {
            // Stays empty if no HistoricalDataResponse message arrives before the final event.
            HistoricalDataList histData = new HistoricalDataList();

            try
            {
                // Relies on the request session that isOk started with //blp/refdata open.
                Service referenceDataService = session.GetService("//blp/refdata");

                Request request = referenceDataService.CreateRequest("HistoricalDataRequest");

                // Add securities to request

                Element securities = request.GetElement("securities");
                // One security per request, so each reply holds a single securityData element.
                securities.AppendValue(productCode);

                // Add fields to request

                Element fields = request.GetElement("fields");
                // Fields missing from fieldMapping are dropped without notice; a fieldList with
                // none of them sends a request with no fields.
                foreach (FieldNameEnum fld in fieldList)
                    if (fieldMapping.ContainsKey(fld))
                        fields.AppendValue(fieldMapping[fld].Replace(" ", "_"));

                //Set the other options

                request.Set("periodicityAdjustment", "ACTUAL");
                request.Set("periodicitySelection", "DAILY");
                
                // Dates go as eight zero-padded digits, year then month then day, and the time of
                // day is dropped.
                request.Set("startDate", String.Format("{0:yyyyMMdd}", startDate));
                request.Set("endDate", String.Format("{0:yyyyMMdd}", endDate));

                request.Set("returnEids", true);
                
                //  Submit the request to Bloomberg.
                session.SendRequest(request, null);

                // NextEvent blocks until the session delivers something, so this call waits for
                // the whole reply.
                while (true)
                {
                    Event eventObj = session.NextEvent();

                    foreach (Message msg in eventObj.GetMessages())
                    {
                        // Other message types are ignored; each HistoricalDataResponse replaces
                        // histData, so the last one processed is returned.
                        if (msg.MessageType.ToString() == "HistoricalDataResponse")
                        {
                            histData = ProcessHistoricalData(msg, productCode);
                        }
                    }

                    // The service ends every answer with a RESPONSE event, partial ones before it.
                    if (eventObj.Type == Event.EventType.RESPONSE) break;
                }
            }
            catch (Exception ex)
            {
                SendMessage("Bloomberg.GetHistorical: " + ex.Message);
                // Reported through StatusEvent and rethrown to the caller.
                throw ex;
            }

            return histData;
        }

        /// <summary>
        /// Uses the product's FundamentalFields list as the field set.
        /// </summary>
        public FundamentalDataList GetFundamentalData(IProduct product)
        {
            return GetFundamentalData(product, product.FundamentalFields);
        }

        public FundamentalDataList GetFundamentalData(IProduct product, List<FieldNameEnum> fieldList)
        {
            // Stays empty if no ReferenceDataResponse arrives.
            FundamentalDataList fundamentals = new FundamentalDataList();

            try
            {
                Service referenceDataService = session.GetService("//blp/refdata");

                Request request = referenceDataService.CreateRequest("ReferenceDataRequest");

                // Add securities to request

                Element securities = request.GetElement("securities");
                string productCode = product.GetProductCode(ProductCodeTypeEnum.Bloomberg);
                // A product with no Bloomberg code yields null, not an empty list, so callers must
                // check for null.
                if (productCode.Length == 0) return null;

				securities.AppendValue(productCode);

                // Add fields to request

                Element fields = request.GetElement("fields");
                // Filters by FundamentalFields directly rather than fieldMapping, so the current
                // list decides what is sent even after the setter replaced it.
                foreach (FieldNameEnum fld in fieldList)
                    if (FundamentalFields.ContainsKey(fld))
                        fields.AppendValue(FundamentalFields[fld].Replace(" ", "_"));

                //  Submit the request to Bloomberg.
                System.Console.WriteLine("Sending Request: " + request);
                // Sent on the same polled session as historical requests, and read back by the
                // loop below.
                session.SendRequest(request, null);

                while (true)
                {
                    Event eventObj = session.NextEvent();

                    foreach (Message msg in eventObj.GetMessages())
                    {
                        if (msg.MessageType.ToString() == "ReferenceDataResponse")
                        {
                            // ProcessFundamentalData also raises FundamentalDataEvent before the
                            // list comes back here.
                            fundamentals = ProcessFundamentalData(msg, product);
                        }
                    }

                    if (eventObj.Type == Event.EventType.RESPONSE) break;

                }
            }
            catch (Exception ex)
            {
                // Reported only; the caller receives whatever list was built, possibly empty.
                SendMessage("Bloomberg.GetFundamental: " + ex.Message);
            }
            return fundamentals;
        }

        #region IHistoricalSource Members

        /// <summary>
        /// Replacing this list changes what ProcessHistoricalData reads, but fieldMapping keeps the
        /// values isOk copied earlier.
        /// </summary>
        public FieldMappingList HistoricalFields
        {
            get
            {
                return historicalFields;
            }
            set
            {
                historicalFields = value;
            }
        }

        public event HistoricalDataEventHandler HistoricalDataEvent;
        
        #endregion
        
        /// <summary>
        /// Raises HistoricalDataEvent with this source as sender; with no subscribers nothing
        /// happens.
        /// </summary>
        public void GotHistoricalData(HistoricalDataEventArgs args)
        {
            if (HistoricalDataEvent != null)
                HistoricalDataEvent(this, args);
        }

        public event RealTimeSourceEventHandler RealTimeDataEvent;

        /// <summary>
        /// Called by processSubscriptionDataEvent for each tick; with no subscribers the tick is
        /// dropped.
        /// </summary>
        public void GotRealTimeData(RealTimeDataEventArgs args)
        {
            if (RealTimeDataEvent != null)
                RealTimeDataEvent(this, args);
        }

        public event FundamentalDataEventHandler FundamentalDataEvent;

        /// <summary>
        /// Called by ProcessFundamentalData once per reply; with no subscribers nothing happens.
        /// </summary>
        public void GotFundamentalData(FundamentalDataEventArgs args)
        {
            if (FundamentalDataEvent != null)
                FundamentalDataEvent(this, args);
        }

        public FieldMappingList RealTimeFields
        {
            get
            {
                return realTimeFields;
            }
            set
            {
                realTimeFields = value;
            }
        }

        /// <summary>
        /// The whole matched text becomes the product code; capture groups are not looked at.
        /// </summary>
        protected override IProductCode GetProductCodeFromMatch(System.Text.RegularExpressions.Match match)
        {
            return new SimpleProductCode(match.Value);
        }

        /// <summary>
        /// Replacing this list changes what GetFundamentalData requests and what Subscribe sends,
        /// while reply names are still mapped back through fieldMapping.
        /// </summary>
        public FieldMappingList FundamentalFields
        {
            get
            {
                return fundamentalFields;
            }
            set
            {
                fundamentalFields = value;
            }
        }
	}
}
