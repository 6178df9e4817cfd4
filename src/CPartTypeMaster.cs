/*
 * Adds, updates, deletes and reads part type records in PART_TYPE_MASTER by building SQL text and
 * passing it to the WBizLogics.CAccessGateway helpers. Create and Edit first run the private
 * Validate, which checks the first row of the caller's DataSet for required fields and for
 * duplicate codes. They then turn the IS_ASSEMBLY text 'YES'/'NO' into 1/0 on a copy of the
 * DataSet and run a single statement. Delete first asks IsPartTypeUsed whether any PART_MASTER row
 * points at the type. Each public method returns RC_SUCCESS or RC_ERR_GENERAL and reports any
 * error text through a ref string, logging exceptions through Shared.Tools.
 */
using System;
using Shared;
using System.Data;

namespace WMstLogics
{
    /// <summary>
    /// Instances hold working fields that are shared by the methods, so one instance should not be
    /// used by several callers at the same time.
    /// </summary>
    public class CPartTypeMaster
    {
        /// <summary>
        /// Created anew inside each catch block, only to log the exception.
        /// </summary>
        private Shared.Tools oTools;
        /// <summary>
        /// Array of statements that Create, Edit and Delete hand to ExecuteSQL. Each of them fills
        /// it with exactly one statement.
        /// </summary>
        private string[] ssql;
        /// <summary>
        /// Row count written by GetCount. Validate and IsPartTypeUsed read it straight after the
        /// call.
        /// </summary>
        private int iCount = 0;
        /// <summary>
        /// WHERE text for GetCount. It is rebuilt on each use, so a value left over from an earlier
        /// call is never reused.
        /// </summary>
        private string sFilterQuery = string.Empty;
        /// <summary>
        /// Error or validation text passed between Validate, the gateway calls and the public
        /// methods. Create clears it first, but Edit and Delete do not.
        /// </summary>
        private string sErr = string.Empty;

        // Constructor
        public CPartTypeMaster()
        {
        }

        #region Master

        /*
            ============================================================================
            Function    : Validate()
            Purpose     : This function will validate the Part Type Information
            Parameters  : ByRef oDsPartTypeMaster As DataSet,ByRef rIsValid As Boolean, ByVal rsAction As String, ByRef ValidateMsg As String
            Return Value: CEnum.ReturnCodes
            ============================================================================
        */

        private WBizLogics.CEnum.ReturnCodes Validate(ref DataSet oDsPartTypeMaster,ref bool rIsValid, string rsAction, ref string ValidateMsg) {

            // Holds the gateway's result. RetVal below is what the caller receives.
            WBizLogics.CEnum.ReturnCodes returnCode = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;
            // Stays RC_ERR_GENERAL on every early return, so any validation failure reaches the
            // caller as a non-success code with the reason in ValidateMsg.
            WBizLogics.CEnum.ReturnCodes RetVal = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;

            try {
                // With a null DataSet, no tables, or an action other than ADD or EDIT, no checks
                // run and the method falls through to report the data as valid.
                if(oDsPartTypeMaster != null) {
                    if(oDsPartTypeMaster.Tables.Count > 0) {
                        // Only row 0 of table 0 is checked, so any other rows in the DataSet are
                        // ignored.
                        if((rsAction == "ADD") || (rsAction == "EDIT")) {
                            // The code is trimmed before the empty test, so a value of only spaces
                            // counts as missing.
                            if(WBizLogics.CAccessGateway.CompileSQL(oDsPartTypeMaster.Tables[0].Rows[0]["PART_TYPE_CODE"].ToString().Trim()) == string.Empty) {
                                ValidateMsg = "Please enter Part Type Code.";
                                return RetVal;
                            }
                            if(WBizLogics.CAccessGateway.CompileSQL(oDsPartTypeMaster.Tables[0].Rows[0]["PART_TYPE_DESC"].ToString().Trim()) == string.Empty) {
                                ValidateMsg = "Please enter Part Type Description.";
                                return RetVal;
                            }
                        }
                        switch(rsAction) {
                            case "ADD":
                                // Any existing row with the same code makes the new code a
                                // duplicate.
                                sFilterQuery = "PART_TYPE_CODE='" + WBizLogics.CAccessGateway.CompileSQL(oDsPartTypeMaster.Tables[0].Rows[0]["PART_TYPE_CODE"].ToString()) + "'";
                                iCount = 0;

                                // A failed count is rethrown, so the database error, not a
                                // validation message, ends up in ValidateMsg.
                                returnCode = WBizLogics.CAccessGateway.GetCount("PART_TYPE_MASTER", sFilterQuery, ref iCount, ref sErr);
                                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                                    throw (new System.Exception(sErr));
                                }
                                if(iCount != 0) {
                                    ValidateMsg = "Part Type Code already exists. ";
                                    return RetVal;
                                }
                                break;
                            case "EDIT":
                                // Leaves the edited row out of the duplicate check, so saving a
                                // record with its own unchanged code passes. For code 'AB' and id
                                // 7 the filter is PART_TYPE_CODE='AB' and PART_TYPE_ID <> 7.
                                sFilterQuery = "PART_TYPE_CODE='" + WBizLogics.CAccessGateway.CompileSQL(oDsPartTypeMaster.Tables[0].Rows[0]["PART_TYPE_CODE"].ToString()) + "' and PART_TYPE_ID <> " + Convert.ToInt32(oDsPartTypeMaster.Tables[0].Rows[0]["PART_TYPE_ID"]);
                                iCount = 0;

                                returnCode = WBizLogics.CAccessGateway.GetCount("PART_TYPE_MASTER", sFilterQuery, ref iCount, ref sErr);
                                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                                    throw (new System.Exception(sErr));
                                }
                                if(iCount != 0) {
                                    ValidateMsg = "Part Type Code already exists. ";
                                    return RetVal;
                                }
                                break;
                        }
                    }
                }
                // Reached only after every check for the action has passed.
                rIsValid = true;
                RetVal = WBizLogics.CEnum.ReturnCodes.RC_SUCCESS;
            } catch(Exception Ex) {
                // The exception text takes the place of any validation message, and RetVal stays
                // RC_ERR_GENERAL.
                ValidateMsg = Ex.Message;
                try {
                    oTools = new Shared.Tools();
                    // Logging errors are swallowed so that a logging failure cannot hide the
                    // original error.
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "CPartTypeMaster", "WMstLogics");
                } catch {
                }
            } finally {
            }
            return RetVal;
        }

        /*
            ============================================================================
            Function    : Create
            Purpose     : This function will Create the Part Type Information
            Parameters  : ByRef oDsPartTypeMaster As DataSet, ByRef CreateMsg As String
            Return Value: CEnum.ReturnCodes
            ============================================================================
        */
        public WBizLogics.CEnum.ReturnCodes Create(ref DataSet oDsPartTypeMaster, ref string CreateMsg) {
            // Passed by ref to ExecuteSQL. Nothing here reads it afterwards, and it is cleared in
            // finally.
            string[] sqlArrForTrans = new string[1];
            bool IsValid = false;
            int Id = 0;
            WBizLogics.CEnum.ReturnCodes RetVal = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;
            WBizLogics.CEnum.ReturnCodes returnCode = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;

            try {
                sErr = "";
                // A failed validation returns a non-success code, so the throw below runs and the
                // catch copies the validation text (for example, the code already exists) into
                // CreateMsg.
                returnCode = Validate(ref oDsPartTypeMaster, ref IsValid, "ADD", ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    throw (new System.Exception(sErr));
                }
                if(!IsValid) {
                    CreateMsg = sErr;
                    return RetVal;
                }

                sErr = "";
                // The new id is taken from the NEXT_PART_TYPE_ID counter in SYS_COUNTERS. This
                // happens only after validation, so rejected input does not reach the counter.
                returnCode = WBizLogics.CAccessGateway.GetNextID("NEXT_PART_TYPE_ID", "SYS_COUNTERS", ref Id, ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    throw (new System.Exception(sErr));
                }

              string  ServerDateTime = string.Empty;

                // The server's date and time is used for CREATED_ON and is written into the insert
                // as a quoted string.
                returnCode = WBizLogics.CAccessGateway.GetDate(ref ServerDateTime, ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    throw (new System.Exception(sErr));
                }


                ssql = new string[1];
                DataRow[] foundRows1;
                DataSet dtssql = null;

                // The conversion works on a copy, so the caller's DataSet keeps its 'YES'/'NO'
                // text.
                dtssql = oDsPartTypeMaster.Copy();
                if (dtssql.Tables[0].Rows.Count > 0)
                {
                    // Finds rows whose IS_ASSEMBLY is 'YES' or 'NO'. Only the first match is
                    // converted, for example 'YES' becomes 1 and 'NO' becomes 0.
                    foundRows1 = dtssql.Tables[0].Select("IS_ASSEMBLY ='YES' OR IS_ASSEMBLY ='NO'");
                    if (foundRows1.Length > 0)
                    {
                        if (foundRows1[0]["IS_ASSEMBLY"].ToString() == "YES")
                        {
                            foundRows1[0]["IS_ASSEMBLY"] = 1;
                        }
                        else
                        {
                            foundRows1[0]["IS_ASSEMBLY"] = 0;
                        }
                        // Commits the converted value in the copy. The copy is used only to build
                        // the SQL.
                        dtssql.Tables[0].AcceptChanges();
                    }

                }

                // Only row 0 is inserted. Convert.ToInt32 needs IS_ASSEMBLY to hold a number by
                // now, either from the step above or because the caller already gave 1 or 0.
                ssql[0] = "Insert into PART_TYPE_MASTER (PART_TYPE_ID,PART_TYPE_CODE,PART_TYPE_DESC ,CREATED_BY,CREATED_ON,IS_ASSEMBLY) VALUES ('"
                  + Id + "','"
                  + WBizLogics.CAccessGateway.CompileSQL(dtssql.Tables[0].Rows[0]["PART_TYPE_CODE"].ToString()) + "','"
                  + WBizLogics.CAccessGateway.CompileSQL(dtssql.Tables[0].Rows[0]["PART_TYPE_DESC"].ToString()) + "' ,'"
                  + WBizLogics.CAccessGateway.msLoginName + "','"
                  + ServerDateTime + "',"
                  + Convert.ToInt32(dtssql.Tables[0].Rows[0]["IS_ASSEMBLY"]) + ")";

                returnCode = WBizLogics.CAccessGateway.ExecuteSQL(ssql, ref sqlArrForTrans, ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    // Puts the message for key M_5910 in front of the gateway error before
                    // rethrowing, so CreateMsg carries both.
                    sErr = WMsg.MsgManager.GetMessage("M_5910")+ sErr;
                    throw (new System.Exception(sErr));
                }
                if(returnCode == WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    // The new id is written back to the caller's row only after the insert
                    // succeeds, so the caller can see which id was given.
                    oDsPartTypeMaster.Tables[0].Rows[0]["PART_TYPE_ID"] = Id;
                    RetVal = WBizLogics.CEnum.ReturnCodes.RC_SUCCESS;
                    CreateMsg = "Part Type Created successfully.";
                }
            } catch(Exception Ex) {
                CreateMsg = Ex.Message;
                try {
                    oTools = new Shared.Tools();
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "CPartTypeMaster", "WMstLogics");
                } catch {
                }
            } finally {
                sqlArrForTrans = null;
            }
            return RetVal;
        }


        /*
            ============================================================================
            Function    : Edit
            Purpose     : This function will Edit the Part Type
            Parameters  : ByRef oDsPartTypeMaster As DataSet ,ByRef EditMsg As String
            Return Value: CEnum.ReturnCodes
            ============================================================================
        */
        public WBizLogics.CEnum.ReturnCodes Edit(ref DataSet oDsPartTypeMaster ,ref string EditMsg) {
            string[] sqlArrForTrans = new string[1];
            bool IsValid = false;
            WBizLogics.CEnum.ReturnCodes RetVal = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;
            WBizLogics.CEnum.ReturnCodes returnCode = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;

            try {
                // As in Create, a validation failure comes back as non-success and is thrown, so
                // its message reaches EditMsg through the catch.
                returnCode = Validate(ref oDsPartTypeMaster, ref IsValid, "EDIT", ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    throw (new System.Exception(sErr));
                }
                if(!IsValid) {
                    EditMsg = sErr;
                    return RetVal;
                }

                string ServerDateTime = string.Empty;

                returnCode = WBizLogics.CAccessGateway.GetDate(ref ServerDateTime, ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    throw (new System.Exception(sErr));
                }


                ssql = new string[1];

                DataRow[] foundRows1;
                DataSet dtssql = null;

                // Same YES/NO to 1/0 conversion as in Create, done on a copy so the caller's rows
                // are left unchanged.
                dtssql = oDsPartTypeMaster.Copy();
                if (dtssql.Tables[0].Rows.Count > 0)
                {
                    foundRows1 = dtssql.Tables[0].Select("IS_ASSEMBLY ='YES' OR IS_ASSEMBLY ='NO'");
                    if (foundRows1.Length > 0)
                    {
                        if (foundRows1[0]["IS_ASSEMBLY"].ToString() == "YES")
                        {
                            foundRows1[0]["IS_ASSEMBLY"] = 1;
                        }
                        else
                        {
                            foundRows1[0]["IS_ASSEMBLY"] = 0;
                        }
                        dtssql.Tables[0].AcceptChanges();
                    }

                }
                // Updates the row whose PART_TYPE_ID matches row 0 of the copy. It sets the code,
                // description, assembly flag and the last-edited user and server time, and leaves
                // the created fields alone.
                ssql[0] = "update  PART_TYPE_MASTER set PART_TYPE_CODE ='"
                   + WBizLogics.CAccessGateway.CompileSQL(dtssql.Tables[0].Rows[0]["PART_TYPE_CODE"].ToString()) + "',PART_TYPE_DESC ='"
                  + WBizLogics.CAccessGateway.CompileSQL(dtssql.Tables[0].Rows[0]["PART_TYPE_DESC"].ToString()) + "',IS_ASSEMBLY ="
                    + Convert.ToInt32(dtssql.Tables[0].Rows[0]["IS_ASSEMBLY"]) + ",LAST_EDITED_BY='"
                  + WBizLogics.CAccessGateway.msLoginName + "',LAST_EDITED_ON='"
                   + ServerDateTime + "' where PART_TYPE_ID ="
                   + Convert.ToInt32(dtssql.Tables[0].Rows[0]["PART_TYPE_ID"]);

                returnCode = WBizLogics.CAccessGateway.ExecuteSQL(ssql, ref sqlArrForTrans, ref sErr);
                // Unlike Create, a failed update returns the gateway text directly in EditMsg
                // without throwing, so it is not written to the error log.
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    EditMsg = sErr;
                    return RetVal;
                }
                if(returnCode == WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    EditMsg = "Updated successfully. ";
                    RetVal = WBizLogics.CEnum.ReturnCodes.RC_SUCCESS;
                }
            } catch(Exception Ex) {
                EditMsg = Ex.Message;

                try {
                    oTools = new Shared.Tools();
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "CPartTypeMaster", "WMstLogics");
                } catch {
                }
            } finally {
                sqlArrForTrans = null;
            }

            return RetVal;
        }

        /*
            ============================================================================
            Function    : Delete
            Purpose     : This function will Delete the Part Type Code
            Parameters  : ByVal  PartTypeID As Integer ,ByRef DeleteMsg As String
            Return Value: CEnum.ReturnCodes
            ============================================================================ 
        */

        public WBizLogics.CEnum.ReturnCodes Delete(int iPartTypeId, ref string DeleteMsg) {
            string[] sqlArrForTrans = new string[1];
            bool bPartTypeUsed = false;
            WBizLogics.CEnum.ReturnCodes RetVal = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;
            WBizLogics.CEnum.ReturnCodes returnCode = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;
            try {
                // A part type that any PART_MASTER row still refers to must not be removed. That
                // check runs before the delete is built.
                returnCode = IsPartTypeUsed(iPartTypeId, ref bPartTypeUsed, ref sErr);
                if (returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS)
                {
                    throw (new System.Exception(sErr));
                }
                if (bPartTypeUsed)
                {
                    // Returns RC_ERR_GENERAL with this message. No SQL is run.
                    DeleteMsg = "You cannot Delete,Part Type already  used in Part.";
                    return RetVal;
                }

                ssql = new string[1];
                // Deletes by id only. If no row has that id, the outcome depends on what
                // ExecuteSQL reports for zero affected rows.
                ssql[0] = "Delete from  PART_TYPE_MASTER  where PART_TYPE_ID =" + iPartTypeId;

                returnCode = WBizLogics.CAccessGateway.ExecuteSQL(ssql, ref sqlArrForTrans, ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    throw (new System.Exception(sErr));
                }
                if(returnCode == WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    DeleteMsg = "Part Type Deleted successfully.";
                    RetVal = WBizLogics.CEnum.ReturnCodes.RC_SUCCESS;
                }
            } catch(Exception Ex) {
                DeleteMsg = Ex.Message;
                try {
                    oTools = new Shared.Tools();
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "CPartTypeMaster", "WMstLogics");
                } catch {
                }
            } finally {
                sqlArrForTrans = null;
            }
            return RetVal;
        }

        /*
         ============================================================================
         Function    : IsPartTypeUsed
         Purpose     : This function will check whether the Part Type is used in any Part
         Parameters  : ByVal iPartTypeId As Integer, ByRef IsPartTypeUsed As Boolean, ByRef IsPartTypeUsedErr As String
         Return Value: CEnum.ReturnCodes
         ============================================================================
         */
        public WBizLogics.CEnum.ReturnCodes IsPartTypeUsed(int iPartTypeId, ref bool bPartTypeUsed, ref string IsPartTypeUsedErr)
        {
            WBizLogics.CEnum.ReturnCodes RetVal = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;
            WBizLogics.CEnum.ReturnCodes returnCode = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;

            try
            {
                // Reset first, so the flag reads false whenever the count fails and the method
                // returns RC_ERR_GENERAL.
                bPartTypeUsed = false;

                sFilterQuery = "PART_TYPE_ID =" + iPartTypeId;

                // Counts parts that refer to this type. Any count above zero marks the type as in
                // use, for example 3 parts gives true and 0 gives false.
                returnCode = WBizLogics.CAccessGateway.GetCount("PART_MASTER", sFilterQuery, ref iCount, ref sErr);
                if (returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS)
                {
                    throw (new System.Exception(sErr));
                }

                if (iCount > 0)
                {
                    bPartTypeUsed = true;
                }
                if (iCount == 0)
                {
                    bPartTypeUsed = false;
                }

                if (returnCode == WBizLogics.CEnum.ReturnCodes.RC_SUCCESS)
                {
                    RetVal = WBizLogics.CEnum.ReturnCodes.RC_SUCCESS;
                }
            }
            catch (Exception Ex)
            {
                // The error goes to the caller's IsPartTypeUsedErr. Delete passes sErr here and
                // rethrows that text.
                IsPartTypeUsedErr = Ex.Message;
                try
                {
                    oTools = new Shared.Tools();
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "CPartTypeMaster", "WMstLogics");
                }
                catch
                {
                }
            }
            return RetVal;
        }


        /*
            ============================================================================
            Function    : GetPartTypeDetails
            Purpose     : This function will return the Part Type Details
            Parameters  : ByRef oDs As DataSet ,ByRef PartTypeDetailsMsg As String
            Return Value: CEnum.ReturnCodes
            ============================================================================ 
        */

        public WBizLogics.CEnum.ReturnCodes GetPartTypeDetails(ref DataSet oDs, ref string PartTypeDetailsMsg) {
            string[] QRY = new string[1];

            WBizLogics.CEnum.ReturnCodes RetVal = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;
            WBizLogics.CEnum.ReturnCodes returnCode = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;

            try {
                // Returns every part type and turns IS_ASSEMBLY from 1 into 'YES' and from any
                // other value into 'NO'. That is the text form Create and Edit expect back from
                // callers.
                QRY[0] = "*,SELECT PART_TYPE_ID,PART_TYPE_CODE,PART_TYPE_DESC,CREATED_BY,CREATED_ON,LAST_EDITED_BY,LAST_EDITED_ON, CASE IS_ASSEMBLY WHEN 1 THEN 'YES' ELSE 'NO' END IS_ASSEMBLY FROM PART_TYPE_MASTER";

                // On success oDs is filled by the gateway through the ref parameter, and
                // PartTypeDetailsMsg is left as it was.
                returnCode = WBizLogics.CAccessGateway.GetData(QRY, ref oDs, ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    throw (new System.Exception(sErr));
                }
                RetVal = WBizLogics.CEnum.ReturnCodes.RC_SUCCESS;
            } catch(Exception Ex) {
                PartTypeDetailsMsg = Ex.Message;
                try {
                    oTools = new Shared.Tools();
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "CPartTypeMaster", "WMstLogics");
                } catch {
                }
            } finally {
                QRY = null;
            }
            return RetVal;
        }

        /*
            ============================================================================
            Function    : GetPartTypeDetails
            Purpose     : This function will return the Part Type Details
            Parameters  : ByVal iPartTypeId As Integer,ByRef oDs As DataSet ,ByRef PartTypeDetailsMsg As String
            Return Value: CEnum.ReturnCodes
            ============================================================================
        */
        public WBizLogics.CEnum.ReturnCodes GetPartTypeDetails(int iPartTypeId, ref DataSet oDs, ref string PartTypeDetailsMsg) {
            string[] QRY = new string[1];

            WBizLogics.CEnum.ReturnCodes RetVal = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;
            WBizLogics.CEnum.ReturnCodes returnCode = WBizLogics.CEnum.ReturnCodes.RC_ERR_GENERAL;

            try {
                // An id of zero or less means no filter. For example, 0 returns the whole table
                // and 12 returns only the row with PART_TYPE_ID 12.
                if(iPartTypeId <= 0)
                                       {
                    // Unlike the overload without an id, this query returns IS_ASSEMBLY as stored,
                    // without turning it into 'YES'/'NO'.
                    QRY[0] = "*,SELECT * FROM PART_TYPE_MASTER   ";
                                       }
                else {
                    QRY[0] = "*,SELECT * FROM PART_TYPE_MASTER WHERE PART_TYPE_ID= "+iPartTypeId;
                }

                returnCode = WBizLogics.CAccessGateway.GetData(QRY, ref oDs, ref sErr);
                if(returnCode != WBizLogics.CEnum.ReturnCodes.RC_SUCCESS) {
                    throw (new System.Exception(sErr));
                }
                RetVal = WBizLogics.CEnum.ReturnCodes.RC_SUCCESS;
            } catch(Exception Ex) {
                // On failure oDs keeps whatever the gateway left in it. Callers should check the
                // return code before using it.
                PartTypeDetailsMsg = Ex.Message;
                try {
                    oTools = new Shared.Tools();
                    oTools.ErrorLog(Ex.ToString(), Ex.Message, "", "CPartTypeMaster", "WMstLogics");
                } catch {
                }
            } finally {
                QRY = null;
            }
            return RetVal;
        }

        #endregion
    }
}
