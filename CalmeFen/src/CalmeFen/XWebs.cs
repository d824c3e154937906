/*
 * Forwards credit card payment, alias, void, return, delete and one-time-key status requests to
 * the shared XWeb implementation, and polls hosted payment forms that are still pending.
 * Monitor.OnThreadRun is the thread body: it calls ProcessPendingXWebs and picks the thread's next
 * interval from the result. ProcessPendingXWebs loads pending responses and asks for the status of
 * each one not updated in the last 5 seconds. It turns a final status into credit card and payment
 * records and writes each checked row back with a new update time. Log text goes out through
 * LoggerEvent when a handler is attached.
 */
using System;
using System.Collections.Generic;
using WeldaNex;

namespace CalmeFen
{
    /// <summary>
    /// Each static method passes its arguments on to the matching shared XWeb method and returns
    /// that method's response unchanged.
    /// </summary>
    public class XWebs
    {
        public static XWebResponse GetHpfUrlForPayment(Credentials credentials, long patNum, string payNote, bool isMobile, double amount, bool createAlias, CreditCardSource ccSource)
        {
            return WeldaNex.WebTypes.Shared.XWeb.XWebs.GetHpfUrlForPayment(patNum, payNote, isMobile, amount, createAlias, ccSource);
        }

        public static XWebResponse GetHpfUrlForCreditCardAlias(Credentials credentials, long patNum, bool isMobile)
        {
            return WeldaNex.WebTypes.Shared.XWeb.XWebs.GetHpfUrlForCreditCardAlias(patNum, isMobile);
        }

        public static XWebResponse MakePaymentWithAlias(Credentials credentials, long patNum, string payNote, double amount, long creditCardNum)
        {
            // Besides the caller's arguments, this passes a fixed true flag and a fixed charge
            // source.
            return WeldaNex.WebTypes.Shared.XWeb.XWebs.MakePaymentWithAlias(patNum, payNote, amount, creditCardNum, true, WeldaNex.WebTypes.Shared.XWeb.ChargeSource.OpenDental);
        }

        public static XWebResponse VoidPayment(Credentials credentials, long patNum, string payNote, long xWebResponseNum)
        {
            return WeldaNex.WebTypes.Shared.XWeb.XWebs.VoidPayment(patNum, payNote, xWebResponseNum);
        }

        public static XWebResponse ReturnPayment(Credentials credentials, long patNum, string payNote, double amount, long creditCardNum)
        {
            return WeldaNex.WebTypes.Shared.XWeb.XWebs.ReturnPayment(patNum, payNote, amount, creditCardNum, true);
        }

        public static XWebResponse DeleteCreditCard(Credentials credentials, long patNum, long creditCardNum)
        {
            return WeldaNex.WebTypes.Shared.XWeb.XWebs.DeleteCreditCard(patNum, creditCardNum);
        }

        /// <summary>
        /// With blockUntilResponse false, the monitor uses this to check a form's status once per
        /// pass.
        /// </summary>
        public static XWebResponse GetOtkStatus(Credentials credentials, long patNum, string otk, bool blockUntilResponse)
        {
            return WeldaNex.WebTypes.Shared.XWeb.XWebs.GetOtkStatus(patNum, otk, blockUntilResponse);
        }

        public class Monitor
        {
            /// <summary>
            /// Public static handler field that any caller can attach to; it stays null until one
            /// does.
            /// </summary>
            public static EventHandler<CodeBase.Logger.LoggerEventArgs> LoggerEvent;

            protected static void OnLoggerEvent(object sender, string s, CodeBase.LogLevel logLevel = CodeBase.LogLevel.Verbose)
            {
                // The null check lets logging calls run with no handler attached.
                if (LoggerEvent != null)
                {
                    LoggerEvent(sender, new CodeBase.Logger.LoggerEventArgs(s, logLevel));
                }
            }

            protected static void OnLoggerEventForSingleResponse(XWebResponse response, string s, CodeBase.LogLevel logLevel = CodeBase.LogLevel.Verbose)
            {
                // The whole response object is serialized to JSON and appended to the message.
                OnLoggerEvent(null, s + " | response: " + Newtonsoft.Json.JsonConvert.SerializeObject(response), logLevel);
            }

            public static void OnThreadRun(CodeBase.ODThread odThread)
            {
                // The interval is reset to one minute on every run, so a short interval from an
                // earlier pass lasts only while there is still pending work.
                odThread.TimeIntervalMS = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
                try
                {
                    // A positive count means forms are still pending, so the thread polls every
                    // half second. Example: a return of 2 gives 500 ms, and a return of 0 leaves
                    // one minute.
                    if (ProcessPendingXWebs() > 0)
                    {
                        odThread.TimeIntervalMS = (int)TimeSpan.FromSeconds(.5).TotalMilliseconds;
                    }
                }
                catch (Exception e)
                {
                    OnLoggerEvent(null, e.Message, logLevel: CodeBase.LogLevel.Error);
                    // After an exception the thread waits 10 seconds before the next try.
                    odThread.TimeIntervalMS = (int)TimeSpan.FromSeconds(10).TotalMilliseconds;
                }
            }

            private static int ProcessPendingXWebs()
            {
                OnLoggerEvent(null, "STARTED...");
                List<XWebResponse> listPendingHPFs = XWebResponses.GetPendingHPFs();
                // Only rows whose DateTUpdate is more than 5 seconds old are checked. The finally
                // block below stamps DateTUpdate, so a row checked now is skipped for at least the
                // next 5 seconds.
                List<XWebResponse> listPendingOldHPFs = listPendingHPFs.FindAll(x => DateTime.Now.Subtract(x.DateTUpdate) > TimeSpan.FromSeconds(5));
                OnLoggerEvent(null, "Pending   : " + listPendingHPFs.Count.ToString() + "\r\n"
                                  + "Pending/old: " + listPendingOldHPFs.Count.ToString() + "\r\n");
                if (listPendingOldHPFs.Count <= 0)
                {
                    // When every pending row is newer than 5 seconds, the full pending count is
                    // returned, which still keeps the fast half-second interval.
                    return listPendingHPFs.Count;
                }
                OnLoggerEvent(null, "Found " + listPendingOldHPFs.Count.ToString() + " pending HPFs...", logLevel: CodeBase.LogLevel.Information);
                // The count starts with the rows not checked on this pass. Example: 4 pending with
                // 3 old starts at 1, and if one of the 3 is still Waiting afterwards, the result
                // is 2.
                int pendingHpfCount = listPendingHPFs.Count - listPendingOldHPFs.Count;
                foreach (XWebResponse xWebResponse in listPendingOldHPFs)
                {
                    OnLoggerEventForSingleResponse(xWebResponse, "Processing xWeb response:", CodeBase.LogLevel.Verbose);
                    // The update starts as the stored row. If the status call throws, the finally
                    // block saves that stored row with the error message and a new update time.
                    XWebResponse xWebResponseUpdate = xWebResponse;
                    try
                    {
                        XWebResponse xWebResponseResult = XWebs.GetOtkStatus(new Credentials(), xWebResponse.PatNum, xWebResponse.OTK, false);
                        if (xWebResponseResult.XWebResponseCode == XWebResponseCodes.PendingHPF)
                        {
                            OnLoggerEvent(null, "Still pending...: " + xWebResponse.OTK, logLevel: CodeBase.LogLevel.Information);
                            // The finally block still runs on continue, so a still-pending row is
                            // saved with a new DateTUpdate.
                            continue;
                        }
                        xWebResponseUpdate = xWebResponseResult;
                        xWebResponseUpdate.XWebResponseCode = XWebResponse.ConvertResponseCode(xWebResponseUpdate.ResponseCode);
                        // The status result replaces the stored row, so the stored key, patient,
                        // provider, clinic, amount, OTK, URL, expiration, error, note and source
                        // are copied onto it before Update writes it back.
                        xWebResponseUpdate.SetPersistentFields(xWebResponse.XWebResponseNum, xWebResponse.TransactionType, xWebResponse.PatNum, xWebResponse.ProvNum, xWebResponse.ClinicNum, 
                            xWebResponse.Amount, xWebResponse.OTK, xWebResponse.HpfUrl, xWebResponse.HpfExpiration, xWebResponse.DebugError, xWebResponse.PayNote, xWebResponse.CCSource);
                        if (!String.IsNullOrEmpty(xWebResponseUpdate.ExpDate))
                        {
                            xWebResponseUpdate.AccountExpirationDate = XWebResponse.ConvertExpDate(xWebResponseUpdate.ExpDate);
                        }
                        switch (xWebResponseUpdate.XWebResponseCode)
                        {
                            // On success, a credit card is inserted only when an alias came back.
                            // A payment is always inserted, and its number is kept on the
                            // response.
                            case XWebResponseCodes.Success:
                                if (!String.IsNullOrEmpty(xWebResponseUpdate.Alias))
                                {
                                    WeldaNex.CreditCards.InsertFromXWeb(xWebResponseUpdate);
                                }
                                xWebResponseUpdate.PaymentNum = WeldaNex.Payments.InsertFromXWeb(xWebResponseUpdate.PatNum, xWebResponseUpdate.ProvNum, xWebResponseUpdate.ClinicNum,
                                                                xWebResponseUpdate.Amount, xWebResponseUpdate.GetFormattedNote(true), "", xWebResponseUpdate.CCSource);
                                xWebResponseUpdate.TransactionStatus = XWebTransactionStatus.Success;
                                break;
                            // A decline still inserts a credit card record, whether or not an
                            // alias is present.
                            case XWebResponseCodes.Declined:
                                WeldaNex.CreditCards.InsertFromXWeb(xWebResponseUpdate);
                                xWebResponseUpdate.TransactionStatus = XWebTransactionStatus.Declined;
                                break;
                            case XWebResponseCodes.Cancelled:
                                xWebResponseUpdate.TransactionStatus = XWebTransactionStatus.Cancelled;
                                break;
                            case XWebResponseCodes.Error:
                            case XWebResponseCodes.XWebDisabled:
                            case XWebResponseCodes.AuthFail:
                            case XWebResponseCodes.PendingHPF:
                            // Every other code throws, so the catch block below records the
                            // message on the row.
                            default:
                                throw new CodeBase.ODException("Unexpected result code: " + xWebResponseUpdate.XWebResponseCode.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        // The row is marked Failed only if it was Waiting and the time is past
                        // HpfExpiration plus 5 minutes. Before that, the row stays pending and is
                        // checked again on later passes.
                        if (xWebResponse.TransactionStatus == XWebTransactionStatus.Waiting 
                            && DateTime.Now > xWebResponse.HpfExpiration.AddMinutes(5))//after expiration plus 5 minutes set failed.
                        {
                            xWebResponseUpdate.TransactionStatus = XWebTransactionStatus.Failed;
                            OnLoggerEvent(null, "HPF Transaction Expired.\r\n"
                                + "OTK: " + xWebResponse.OTK + "\r\n"
                                + "status: " + xWebResponseUpdate.ResponseCode.ToString() + "\r\n"
                                + "Exception: ", logLevel: CodeBase.LogLevel.Error);
                        }
                        xWebResponseUpdate.DebugError = ex.Message;
                        // The exception message is logged on its own here, right after the
                        // expiration message that ends with "Exception: ".
                        OnLoggerEvent(null, ex.Message, logLevel: CodeBase.LogLevel.Error);
                    }
                    finally
                    {
                        xWebResponseUpdate.DateTUpdate = DateTime.Now;
                        XWebResponses.Update(xWebResponseUpdate);
                        OnLoggerEventForSingleResponse(xWebResponseUpdate, "Processed xWeb response:", CodeBase.LogLevel.Verbose);
                        // Rows still Waiting after this pass, including those that came back
                        // pending, are added to the count returned to OnThreadRun.
                        if (xWebResponseUpdate.TransactionStatus == XWebTransactionStatus.Waiting)
                        {
                            pendingHpfCount++;
                        }
                    }
                }
                OnLoggerEvent(null, pendingHpfCount.ToString() + " Pending HPFs", logLevel: CodeBase.LogLevel.Information);
                return pendingHpfCount;
            }
        }
    }
}
