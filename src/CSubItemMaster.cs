/*
 * Creates, updates and deletes rows of SUB_ITEM_SERIES_MASTER through CAccessGateway, taking
 * values from the first row of the first table of the caller's DataSet. On creation it draws
 * SUB_ITEM_ID from the NEXT_SUB_ITEM_ID counter in SYS_COUNTERS and sets INTERNAL_SERIES_ID to one
 * above the highest already stored for the given sub item value. Both generated IDs are written
 * back into the DataSet row before the insert runs. Each public method returns a CEnum.ReturnCodes
 * value and reports its outcome in the ref message string, turning any exception into FAILURE plus
 * the exception text.
 */
using System;
using System.Data;
using WBizLogics;
using WMsg;

namespace WMstLogics
{
    /// <summary>
    /// Logic for performing operations related to Internal Series Master
    /// </summary>
    public class CSubItemMaster
    {
        /// <summary>
        /// Holds the statement batch passed to ExecuteSQL; every public method replaces it, so it
        /// carries nothing between calls.
        /// </summary>
        private string[] ssql;
        /// <summary>
        /// Receives error text from the gateway calls, which the methods then throw so the catch
        /// block adds it to the message.
        /// </summary>
        private string sErr = string.Empty;
        public CSubItemMaster()
        {
        }

        /// <summary>
        /// Create new sub item series
        /// </summary>
        /// <param name="oDsSubItemSeries"></param>
        /// <param name="iSubItemVal"></param>
        /// <param name="CreateMsg"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes CreateSubItemSeries(ref DataSet oDsSubItemSeries,int iSubItemVal, ref string CreateMsg)
        {
         
            CEnum.ReturnCodes wRet = CEnum.ReturnCodes.FAILURE;
            string[] sSerIds = new string[1];
            int iSubItemId;
            int iInternalId;
            

            try
            {
                // generate sub id id

                iInternalId = 0;
                iSubItemId = 0;  

               // Takes the next value of the NEXT_SUB_ITEM_ID counter; a FAILURE code aborts
               // before anything is inserted.
               wRet = CAccessGateway.GetNextID("NEXT_SUB_ITEM_ID", "SYS_COUNTERS", ref iSubItemId, ref sErr);

                if (wRet == CEnum.ReturnCodes.FAILURE) throw new Exception(sErr);

                // GetNextInternalVal returns 1 only when the MAX query produced a value, so an
                // empty result stops the creation here.
                if ((GetNextInternalVal(ref iInternalId,iSubItemVal)) != 1) throw new Exception("Failed to generate internal series ID");
              
                // Writing the generated keys into the row lets the caller read them afterwards;
                // AcceptChanges then marks the row as unchanged.
                oDsSubItemSeries.Tables[0].Rows[0]["SUB_ITEM_ID"] = iSubItemId;
                oDsSubItemSeries.Tables[0].Rows[0]["INTERNAL_SERIES_ID"] = iInternalId;
                oDsSubItemSeries.AcceptChanges();

               ssql = new string[1];

                // SUB_ITEM_VAL is read from the row, while the internal ID above was computed from
                // the iSubItemVal argument. Text that is not an integer makes Convert.ToInt32
                // throw, which ends in the catch block.
                ssql[0] = " Insert into SUB_ITEM_SERIES_MASTER (SUB_ITEM_ID,SUB_ITEM_VAL,INTERNAL_SERIES_ID, EXTERNAL_SERIES_ID ) VALUES (" 
                                    + iSubItemId + "," + Convert.ToInt32(oDsSubItemSeries.Tables[0].Rows[0]["SUB_ITEM_VAL"].ToString()) + ","+ iInternalId+ ",'"
                                    + CAccessGateway.CompileSQL(oDsSubItemSeries.Tables[0].Rows[0]["EXTERNAL_SERIES_ID"].ToString()) + "')"; 

                wRet = CAccessGateway.ExecuteSQL(ssql, ref sSerIds, ref sErr);

                if (wRet == CEnum.ReturnCodes.FAILURE) throw new Exception(sErr);

                // A return code other than SUCCESS or FAILURE skips this block and reaches the
                // FAILURE return, leaving CreateMsg unchanged.
                if (wRet == CEnum.ReturnCodes.SUCCESS)
                {
                    CreateMsg = "Sub item Series created successfully.";
                    return CEnum.ReturnCodes.SUCCESS;
                }
               

                return CEnum.ReturnCodes.FAILURE;


            }
            catch (Exception Ex)
            {
                CreateMsg = "Failed to create sub item Series.  " + Ex.Message;
                return CEnum.ReturnCodes.FAILURE;
            }
        }
        /// <summary>
        /// Get next value for the sub item
        /// </summary>
        /// <param name="iNextInterVal"></param>
        /// <param name="iSubItemVal"></param>
        /// <returns></returns>
        private int GetNextInternalVal(ref int iNextInterVal,int iSubItemVal)
        {
            CEnum.ReturnCodes wRet = CEnum.ReturnCodes.FAILURE;
            int iRetValue = 0;
            
            iNextInterVal = -1;
            string sValue = string.Empty;

            // isnull turns an empty MAX into 0, so a SUB_ITEM_VAL with no rows yields 1, and one
            // whose highest ID is 4 yields 5. The gateway's return code is not checked; only the
            // returned text decides the outcome.
            wRet = CAccessGateway.GetFieldValue(" isnull( max(INTERNAL_SERIES_ID),0) + 1 as NextIntID "," SUB_ITEM_SERIES_MASTER ", " SUB_ITEM_VAL=" + iSubItemVal, ref sValue, ref sErr);


            // An empty string means no value was read, so the method returns 0 and leaves the
            // output at -1.
            if (sValue == "")
            {
                iNextInterVal = -1;
            }
            else
            {
                iRetValue = 1;            
                iNextInterVal = Convert.ToInt32(sValue);
            }

            return iRetValue;

        }
        /// <summary>
        /// Update existing sub item value
        /// </summary>
        /// <param name="oDsSubItemSeries"></param>
        /// <param name="CreateMsg"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes UpdateSubItemSeries(ref DataSet oDsSubItemSeries,  ref string CreateMsg)
        {
            ssql = new string[1];
            string[] sSerIds = new string[1];
            CEnum.ReturnCodes wRet = CEnum.ReturnCodes.FAILURE;
            
            try
            {

                // Only EXTERNAL_SERIES_ID changes; the row is found by the SUB_ITEM_ID held in the
                // DataSet.
                ssql[0] = " UPDATE SUB_ITEM_SERIES_MASTER SET EXTERNAL_SERIES_ID ='" + CAccessGateway.CompileSQL(oDsSubItemSeries.Tables[0].Rows[0]["EXTERNAL_SERIES_ID"].ToString())
                + "' where SUB_ITEM_ID=" + Convert.ToInt32(oDsSubItemSeries.Tables[0].Rows[0]["SUB_ITEM_ID"].ToString());

                wRet = CAccessGateway.ExecuteSQL(ssql, ref sSerIds, ref sErr);

                if (wRet == CEnum.ReturnCodes.FAILURE) throw new Exception(sErr);

                // Unlike creation, any code other than FAILURE still returns SUCCESS, but the
                // success message is set only for SUCCESS itself.
                if (wRet == CEnum.ReturnCodes.SUCCESS)
                {
                    CreateMsg = "Sub item Series updated successfully.";
                }
                return CEnum.ReturnCodes.SUCCESS;


            }
            catch (Exception Ex)
            {
                CreateMsg = "Failed to update sub item series.  " + Ex.Message;
                return CEnum.ReturnCodes.FAILURE;
            }
            finally
            {
                sSerIds = null;
            }
        }
        /// <summary>
        /// Delete sub item series
        /// </summary>
        /// <param name="iSubItemID"></param>
        /// <param name="CreateMsg"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes DeleteSubItemSeries(int iSubItemID, ref string CreateMsg)
        {
            ssql = new string[1];
            string[] sSerIds = new string[1];
            CEnum.ReturnCodes wRet = CEnum.ReturnCodes.FAILURE;
            
            try
            {

                // Removes every row whose SUB_ITEM_ID matches the argument.
                ssql[0] = " delete from SUB_ITEM_SERIES_MASTER  where SUB_ITEM_ID=" + iSubItemID;

                wRet = CAccessGateway.ExecuteSQL(ssql, ref sSerIds, ref sErr);

                if (wRet == CEnum.ReturnCodes.FAILURE) throw new Exception(sErr);

                // As in the update, a non-FAILURE code other than SUCCESS returns SUCCESS without
                // setting CreateMsg.
                if (wRet == CEnum.ReturnCodes.SUCCESS)
                {
                    CreateMsg = "Sub item series deleted successfully.";
                }
                return CEnum.ReturnCodes.SUCCESS;


            }
            catch (Exception Ex)
            {
                CreateMsg = "Failed to delete internal sub item series.  " + Ex.Message;
                return CEnum.ReturnCodes.FAILURE;
            }
            finally
            {
                sSerIds = null;
            }

        }
    }
}
