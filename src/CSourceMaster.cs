/*
 * Maintains source master records and the vendors linked to sources and parts. It builds SQL text
 * and hands it to CAccessGateway for counts, reads, inserts, updates and deletes. Create and
 * update first run Validate, which rejects a blank code or name and counts SOURCE_MASTER rows for
 * duplicates; a failed check is rethrown and becomes the caller's error string. Read methods fill
 * caller-supplied DataSets, and both GetApprovedVendors overloads key their first table on
 * VENDOR_CODE, which InsertToSource_Details and GetApprovedListofVendors use for Find and
 * Contains. The instance fields carry the status and message of the latest gateway call between
 * methods.
 */
using System;
using WBizLogics;
using WMsg;
using System.Collections;
using System.Data;
namespace WMstLogics
{
    public class CSourceMaster
    {
        /// <summary>
        /// Shared message buffer: GetCount failures inside Validate write here, and Create and
        /// Update pass it to Validate as ValidateMsg, so the validation message reaches them
        /// through this field before being rethrown.
        /// </summary>
        private string sErr = string.Empty;
        /// <summary>
        /// Status of the latest gateway call made by Validate and the read methods; each method
        /// overwrites it before testing it.
        /// </summary>
        private CEnum.ReturnCodes eSucc = CEnum.ReturnCodes.E_UNSUCCESSFUL;
        /// <summary>
        /// Status used by CreateSourceEntry and UpdateSourceEntry, first for Validate's result and
        /// then for the gateway calls that follow.
        /// </summary>
        private CEnum.ReturnCodes eSuccVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
        /// <summary>
        /// Error logger; every ErrorLog call in this class sits in an empty catch, so a logging
        /// failure cannot replace the error already captured.
        /// </summary>
        private Shared.Tools oTools = new Shared.Tools();

        /// <summary>
        /// Validates Source Entry
        /// </summary>
        /// <param name="oDsSourceEntry"></param>
        /// <param name="rIsValid"></param>
        /// <param name="rsAction"></param>
        /// <param name="ValidateMsg"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes Validate(ref DataSet oDsSourceEntry, ref bool rIsValid,string rsAction,ref string ValidateMsg)
        {
            // Stays E_UNSUCCESSFUL on every early return, so a blank field or a duplicate yields
            // failure with ValidateMsg explaining why.
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string sWhereClause = string.Empty;

            try
            {
                // With no dataset, no table or no row, every check is skipped and the method
                // returns E_UNSUCCESSFUL with ValidateMsg untouched.
                if (oDsSourceEntry != null && oDsSourceEntry.Tables.Count > 0 && oDsSourceEntry.Tables[0].Rows.Count > 0)
                {
                    int iCount = 0;

                    // Trim means a code of only spaces, such as "   ", counts as blank; the name
                    // check below works the same way.
                    if (oDsSourceEntry.Tables[0].Rows[0]["SOURCE_CODE"].ToString().Trim() == string.Empty)
                    {
                        ValidateMsg = "Please Enter Source Code";
                        return eRetVal;
                    }
                    if (oDsSourceEntry.Tables[0].Rows[0]["SOURCE_NAME"].ToString().Trim() == string.Empty)
                    {
                        ValidateMsg = "Please Enter Source Description";
                        return eRetVal;
                    }
                    // Any action other than "ADD" or "EDIT" skips the duplicate checks, so a
                    // non-blank code and name are enough to pass.
                    switch (rsAction)
                    {
                        case "ADD":
                            // The code is checked against every existing row; the name check that
                            // follows reuses iCount, which GetCount refills by ref.
                            sWhereClause = "SOURCE_CODE='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_CODE"].ToString()) + "'";
                            eSucc = CAccessGateway.GetCount("SOURCE_MASTER", sWhereClause, ref iCount, ref sErr);
                            // A failed count is thrown so the catch below copies the gateway
                            // message into ValidateMsg and logs it.
                            if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                            {
                                throw (new Exception(sErr));
                            }
                            if (iCount != 0)
                            {
                                ValidateMsg = "Source Code already exists ";
                                return eRetVal;
                            }
                            sWhereClause = "SOURCE_NAME='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_NAME"].ToString()) + "'";
                            eSucc = CAccessGateway.GetCount("SOURCE_MASTER", sWhereClause, ref iCount, ref sErr);
                            if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                            {
                                throw (new Exception(sErr));
                            }
                            if (iCount != 0)
                            {
                                ValidateMsg = "Source name already exists ";
                                return eRetVal;
                            }
                            break;

                        case "EDIT":
                            // Excluding the row's own SOURCE_ID lets a record keep its code:
                            // editing SOURCE_ID 7 whose code "X" exists only on row 7 counts 0 and
                            // passes, while another row holding "X" counts 1 and fails.
                            sWhereClause = "SOURCE_CODE='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_CODE"].ToString()) + "' and SOURCE_ID <> " + Convert.ToInt32(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_ID"]);
                            eSucc = CAccessGateway.GetCount("SOURCE_MASTER", sWhereClause, ref iCount, ref sErr);
                            if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                            {
                                throw (new Exception(sErr));
                            }
                            if (iCount != 0)
                            {
                                ValidateMsg = "Source code already exists ";
                                return eRetVal;
                            }
                            sWhereClause = "SOURCE_NAME='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_NAME"].ToString()) + "' and SOURCE_ID <> " + Convert.ToInt32(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_ID"]);
                            eSucc = CAccessGateway.GetCount("SOURCE_MASTER", sWhereClause, ref iCount, ref sErr);
                            if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                            {
                                throw (new Exception(sErr));
                            }
                            if (iCount != 0)
                            {
                                ValidateMsg = "Source name already exists ";
                                return eRetVal;
                            }
                            break;
                    }
                    // Reached only after both blank checks and any duplicate checks pass.
                    eRetVal = CEnum.ReturnCodes.E_SUCCESS;

                }
            }
            catch (Exception errExp)
            {
                // Gateway errors and failed SOURCE_ID conversions both end here, so callers read
                // one message field for either kind of failure.
                ValidateMsg = errExp.Message;
                try
                {
                    oTools.ErrorLog(errExp.ToString(), errExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
                return eRetVal;

            }
            // Set only on paths that reach this point: a full pass, or a dataset with no rows;
            // early returns and the catch leave rIsValid as the caller passed it.
            rIsValid = true;
            return eRetVal;
        }

        /// <summary>
        /// Create Source Entry
        /// </summary>
        /// <param name="oDsSourceEntry"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes CreateSourceEntry(ref DataSet oDsSourceEntry, ref string rsErr)
        {
            // The result becomes E_SUCCESS only after the insert succeeds; a failed counter fetch
            // or insert leaves it unsuccessful with rsErr from the gateway.
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saQry = new string[1];
            string[] saKeys = new string[1];
            bool bIsValid = false;
            int iCounterValue = 0;
            try
            {


                if (oDsSourceEntry != null && oDsSourceEntry.Tables.Count > 0 && oDsSourceEntry.Tables[0].Rows.Count > 0)
                {
                    // The ADD check writes its message into the shared sErr; throwing it lets the
                    // catch copy that text into rsErr.
                    eSuccVal = Validate(ref oDsSourceEntry, ref bIsValid, "ADD", ref sErr);
                    if (eSuccVal == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                    {
                        throw new Exception(sErr);
                    }

                    // The new SOURCE_ID comes from the NEXT_SOURCE_ID counter in SYS_COUNTERS; a
                    // value of 0 or less is treated as a failure and nothing is inserted.
                    eSuccVal = CAccessGateway.GetNextID("NEXT_SOURCE_ID", "SYS_COUNTERS", ref iCounterValue, ref rsErr);
                    if (eSuccVal == CEnum.ReturnCodes.E_SUCCESS && iCounterValue > 0)
                    {
                        // Each text column passes through CAccessGateway.CompileSQL before being
                        // placed between quotes; SOURCE_ID is the integer counter value, so it is
                        // left unquoted.
                        saQry[0] = "Insert into SOURCE_MASTER(SOURCE_ID,SOURCE_CODE,SOURCE_NAME,ADDR1,ADDR2,ADDR3, CITY,PHONE,MOBILE,FAX,EMAIL) Values(" + iCounterValue + ",'" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_CODE"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_NAME"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["ADDR1"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["ADDR2"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["ADDR3"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["CITY"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["PHONE"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["MOBILE"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["FAX"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["EMAIL"].ToString()) + "')";
                        eSuccVal = CAccessGateway.ExecuteSQL(saQry, ref saKeys, ref rsErr);
                        if (eSuccVal == CEnum.ReturnCodes.E_SUCCESS)
                        {
                            // Writes the new ID back into the caller's row, and AcceptChanges
                            // marks the row as unchanged so it matches the stored record.
                            oDsSourceEntry.Tables[0].Rows[0]["SOURCE_ID"] = iCounterValue;                            
                            oDsSourceEntry.AcceptChanges();
                            eRetVal = CEnum.ReturnCodes.E_SUCCESS;
                        }
                    }
                }
            }
            catch (Exception errExp)
            {
                rsErr = errExp.Message;
                try
                {
                    oTools.ErrorLog(errExp.ToString(), errExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
            }
            finally
            {
                saQry = null;
                saKeys = null;
            }
           return eRetVal;
        }
        
        /// <summary>
        /// Gets Source Details
        /// </summary>
        /// <param name="oDsSearchResults"></param>
        /// <param name="srErrSource"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes GetSourceDetails(ref DataSet oDsSearchResults, ref string srErrSource)
        {
            // Returns every SOURCE_MASTER row with all columns; a gateway failure is thrown,
            // logged, and reported through srErrSource.
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saMultiQuery = new string[1];
            try
            {
                saMultiQuery[0] = "*,SELECT *  FROM SOURCE_MASTER ";
                eSucc = CAccessGateway.GetData(saMultiQuery, ref oDsSearchResults, ref srErrSource);
                if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                {
                    throw (new Exception(srErrSource));
                }
                eRetVal = CEnum.ReturnCodes.E_SUCCESS;

            }
            catch (Exception errorExp)
            {
                srErrSource = errorExp.Message;
                try
                {
                    oTools.ErrorLog(errorExp.ToString(), errorExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
                return eRetVal;

            }
            finally
            {
                saMultiQuery = null;
            }
            return eRetVal;
        }


        /// <summary>
        /// Remove Source Entry
        /// </summary>
        /// <param name="iSourceId"></param>
        /// <param name="rsErr"></param>
        /// <param name="Msg"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes RemoveSourceEntry(int iSourceId, ref string rsErr,ref string Msg)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saQry = new string[1];
            string[] saKeys = new string[1];
            int iCount = 0;
            string sWhereClause = string.Empty;
            try
            {
                // A source still referenced by any PART_MASTER row must not be deleted, so the
                // delete runs only when this count is zero.
                sWhereClause = "SOURCE_ID='" + iSourceId + "'" ;

                if (CAccessGateway.GetCount("PART_MASTER", sWhereClause, ref  iCount, ref rsErr) == CEnum.ReturnCodes.E_SUCCESS)
                {
                    // A referenced source gets a user message in Msg, while rsErr stays for
                    // gateway errors; both outcomes return E_UNSUCCESSFUL.
                    if (iCount > 0)
                    {
                        Msg="Cannot Delete, Source already used in Part.";
                        eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
                    }
                    else
                    {
                        // Removes the master row and its SOURCE_DETAILS vendor links in a single
                        // command string holding two DELETE statements.
                        saQry[0] = "DELETE FROM SOURCE_MASTER WHERE SOURCE_ID=" + iSourceId + " ; DELETE FROM SOURCE_DETAILS WHERE SOURCE_ID=" + iSourceId;
                        if (CAccessGateway.ExecuteSQL(saQry, ref saKeys, ref rsErr) == CEnum.ReturnCodes.E_SUCCESS)
                        {
                            eRetVal = CEnum.ReturnCodes.E_SUCCESS;
                        }
                    }
                }
               
            }
            catch (Exception errExp)
            {
                rsErr = errExp.Message;
                try
                {
                    oTools.ErrorLog(errExp.ToString(), errExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
            }
            finally
            {
                saQry = null;
                saKeys = null;
            }
            return eRetVal;
        }


        /// <summary>
        /// Validates the row as an "EDIT", then overwrites every editable column of the
        /// SOURCE_MASTER row whose SOURCE_ID matches the dataset's first row.
        /// </summary>
        public CEnum.ReturnCodes UpdateSourceEntry(DataSet oDsSourceEntry, ref string rsErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saQry = new string[1];
            string[] saKeys = new string[1];
            bool bIsValid = false;
            try
            {


                if (oDsSourceEntry != null && oDsSourceEntry.Tables.Count > 0 && oDsSourceEntry.Tables[0].Rows.Count > 0)
                {
                    // A duplicate code or name on another row, or a blank code or name, stops the
                    // update before any SQL runs.
                    eSuccVal = Validate(ref oDsSourceEntry, ref bIsValid, "EDIT",ref sErr);
                    if (eSuccVal == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                    {
                        throw new Exception(sErr);
                    }
                    // SOURCE_ID goes through ToString and Convert.ToInt32, so an empty value
                    // throws FormatException, which the catch turns into rsErr.
                    saQry[0] = " UPDATE SOURCE_MASTER SET SOURCE_CODE ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_CODE"].ToString()) + "', SOURCE_NAME ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_NAME"].ToString()) + "', ADDR1 ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["ADDR1"].ToString()) + "', ADDR2 ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["ADDR2"].ToString()) + "', ADDR3 ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["ADDR3"].ToString()) + "', CITY ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["CITY"].ToString()) + "', PHONE ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["PHONE"].ToString()) + "', MOBILE ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["MOBILE"].ToString()) + "', FAX ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["FAX"].ToString()) + "', EMAIL ='" + CAccessGateway.CompileSQL(oDsSourceEntry.Tables[0].Rows[0]["EMAIL"].ToString()) + "' WHERE SOURCE_ID=" + Convert.ToInt32(oDsSourceEntry.Tables[0].Rows[0]["SOURCE_ID"].ToString());
                    eSuccVal = CAccessGateway.ExecuteSQL(saQry, ref saKeys, ref rsErr);
                    if (eSuccVal == CEnum.ReturnCodes.E_SUCCESS)
                    {
                        eRetVal = CEnum.ReturnCodes.E_SUCCESS;
                    }
                }
            }
            catch (Exception errExp)
            {
                rsErr = errExp.Message;
                try
                {
                    oTools.ErrorLog(errExp.ToString(), errExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
            }
            finally
            {
                saQry = null;
                saKeys = null;
            }
           return eRetVal;
        }

        /// <summary>
        /// fill set with all vendors assigned to the source
        /// </summary>
        /// <param name="riSourceId"></param>
        /// <param name="oDsVendorList"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes FillAllVendorList(int riSourceId, ref DataSet oDsVendorList, ref string rsErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saMultiQuery = new string[1];
            try
            {
                // Returns every SOURCE_DETAILS column for one source, one row per linked vendor.
                saMultiQuery[0] = "*, SELECT  * FROM  SOURCE_DETAILS where SOURCE_ID = " + riSourceId;
                eSucc = CAccessGateway.GetData(saMultiQuery, ref oDsVendorList, ref rsErr);
                if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                {
                    throw (new Exception(rsErr));
                }
                eRetVal = CEnum.ReturnCodes.E_SUCCESS;

            }
            catch (Exception errorExp)
            {
                rsErr = errorExp.Message;
                try
                {
                    oTools.ErrorLog(errorExp.ToString(), errorExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
                return eRetVal;

            }
            finally
            {
                saMultiQuery = null;
            }
            return eRetVal;
        }


        /// <summary>
        /// fill set with vendors for a perticular part and source
        /// </summary>
        /// <param name="riSourceId"></param>
        /// <param name="iPartId"></param>
        /// <param name="oDsVendor"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes FillVendorList(int riSourceId, int iPartId, ref DataSet oDsVendor, ref string rsErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saMultiQuery = new string[1];
            try
            {
                // Combines the part's own vendor assignments, with their stored PRIORITY as ORD,
                // with the source's vendors, which get ORD 2 and empty remarks. UNION drops only
                // rows equal in all four columns, so vendor V with priority 1 on the part and also
                // in the source comes back twice, as (1, V) and (2, V).
                saMultiQuery[0] = "*,SELECT  PV.PRIORITY AS ORD,PV.VENDOR_CODE,VHM.VENDOR_NAME AS VENDOR_NAME,VENDOR_REMARKS FROM PART_MASTER PM INNER JOIN  PART_SOURCE_VENDOR_DETAILS PV ON PM.PART_ID=PV.PART_ID  AND PM.PART_ID=" + iPartId + " LEFT OUTER JOIN VENDOR_HDR_MST VHM ON VHM.VENDOR_CODE=PV.VENDOR_CODE UNION SELECT  2 AS ORD,SOURCE_DETAILS.VENDOR_CODE AS VENDOR_CODE, VENDOR_HDR_MST.VENDOR_NAME AS VENDOR_NAME,'' AS VENDOR_REMARKS FROM SOURCE_DETAILS LEFT OUTER JOIN VENDOR_HDR_MST ON SOURCE_DETAILS.VENDOR_CODE=VENDOR_HDR_MST.VENDOR_CODE WHERE SOURCE_DETAILS.SOURCE_ID='" + riSourceId + "'";
                eSucc = CAccessGateway.GetData(saMultiQuery, ref oDsVendor, ref rsErr);
                if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                {
                    throw (new Exception(rsErr));
                }
                eRetVal = CEnum.ReturnCodes.E_SUCCESS;

            }
            catch (Exception errorExp)
            {
                rsErr = errorExp.Message;
                try
                {
                    oTools.ErrorLog(errorExp.ToString(), errorExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
                return eRetVal;

            }
            finally
            {
                saMultiQuery = null;
            }
            return eRetVal;
        }

        /// <summary>
        /// fill set with vendors for a perticular source
        /// </summary>
        /// <param name="oDsVendor"></param>
        /// <param name="riSourceId"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes FillVendorList(ref DataSet oDsVendor, int riSourceId, ref string rsErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saMultiQuery = new string[1];
            try
            {
                // The LEFT OUTER JOIN keeps source vendors that have no VENDOR_HDR_MST row,
                // returning a null VENDOR_NAME for them.
                saMultiQuery[0] = "*, SELECT  SOURCE_DETAILS.VENDOR_CODE AS VENDOR_CODE,VENDOR_HDR_MST.VENDOR_NAME AS VENDOR_NAME FROM SOURCE_DETAILS LEFT OUTER JOIN VENDOR_HDR_MST ON SOURCE_DETAILS.VENDOR_CODE=VENDOR_HDR_MST.VENDOR_CODE WHERE SOURCE_DETAILS.SOURCE_ID='" + riSourceId + "'";
                eSucc = CAccessGateway.GetData(saMultiQuery, ref oDsVendor, ref rsErr);
                if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                {
                    throw (new Exception(rsErr));
                }
                eRetVal = CEnum.ReturnCodes.E_SUCCESS;

            }
            catch (Exception errorExp)
            {
                rsErr = errorExp.Message;
                try
                {
                    oTools.ErrorLog(errorExp.ToString(), errorExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
                return eRetVal;

            }
            finally
            {
                saMultiQuery = null;
            }
            return eRetVal;
        }

        /// <summary>
        /// fill set with vendors for a perticular part
        /// </summary>
        /// <param name="iPartId"></param>
        /// <param name="oDsVendor"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes FillVendorList(int iPartId, ref DataSet oDsVendor, ref string rsErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saMultiQuery = new string[1];
            try
            {
                // Only the part's own assignments; the INNER JOIN on PART_MASTER limits the result
                // to this part, and vendors missing from VENDOR_HDR_MST keep a null name.
                saMultiQuery[0] = "*,SELECT  PV.PRIORITY AS ORD,PV.VENDOR_CODE,VHM.VENDOR_NAME AS VENDOR_NAME,VENDOR_REMARKS FROM PART_MASTER PM INNER JOIN  PART_SOURCE_VENDOR_DETAILS PV ON PM.PART_ID=PV.PART_ID  AND PM.PART_ID=" + iPartId + " LEFT OUTER JOIN VENDOR_HDR_MST VHM ON VHM.VENDOR_CODE=PV.VENDOR_CODE";
                eSucc = CAccessGateway.GetData(saMultiQuery, ref oDsVendor, ref rsErr);
                if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                {
                    throw (new Exception(rsErr));
                }
                eRetVal = CEnum.ReturnCodes.E_SUCCESS;

            }
            catch (Exception errorExp)
            {
                rsErr = errorExp.Message;
                try
                {
                    oTools.ErrorLog(errorExp.ToString(), errorExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
                return eRetVal;

            }
            finally
            {
                saMultiQuery = null;
            }
            return eRetVal;
        }
        
        /// <summary>
        /// fill set with vendors code and vendor names with all approved vendors
        /// </summary>
        /// <param name="ItemId"></param>
        /// <param name="oDsVendor"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes GetApprovedVendors(int ItemId, ref DataSet oDsVendor, ref string rsErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saMultiQuery = new string[1];
            try
            {
                // The INNER JOIN drops vendor codes that have no VENDOR_HDR_MST row, and ORDER BY
                // PRIORITY returns the item's vendors in priority order.
                saMultiQuery[0] = "*, SELECT BSVD.VENDOR_CODE ,VENDOR_NAME,PRIORITY,VENDOR_REMARKS  FROM BOM_SOURCE_VENDOR_DETAILS BSVD INNER JOIN VENDOR_HDR_MST  VHM  ON BSVD.VENDOR_CODE=VHM.VENDOR_CODE WHERE ITEM_ID =" + ItemId + " ORDER BY PRIORITY";
                eSucc = CAccessGateway.GetData(saMultiQuery, ref oDsVendor, ref rsErr);
                if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                {
                    throw (new Exception(rsErr));
                }
                // Keying on VENDOR_CODE makes Rows.Find and Rows.Contains work; duplicate codes in
                // the result make the PrimaryKey assignment throw, which ends in the catch with
                // E_UNSUCCESSFUL. With no table returned the method also reports E_UNSUCCESSFUL.
                if (oDsVendor != null && oDsVendor.Tables.Count > 0)
                {
                    oDsVendor.Tables[0].PrimaryKey = new DataColumn[] { oDsVendor.Tables[0].Columns["VENDOR_CODE"] };
                    oDsVendor.Tables[0].AcceptChanges();
                    eRetVal = CEnum.ReturnCodes.E_SUCCESS;
                }

            }
            catch (Exception errorExp)
            {
                rsErr = errorExp.Message;
                try
                {
                    oTools.ErrorLog(errorExp.ToString(), errorExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
                return eRetVal;

            }
            finally
            {
                saMultiQuery = null;
            }
            return eRetVal;
        }
        
        /// <summary>
        /// fill set with vendors code and vendor names with source selected by user
        /// </summary>
        /// <param name="iFromPart"></param>
        /// <param name="iSourceID"></param>
        /// <param name="oDsVendor"></param>
        /// <param name="rsErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes GetApprovedVendors(int iFromPart, int iSourceID, ref DataSet oDsVendor, ref string rsErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saMultiQuery = new string[1];
            try
            {
                // iFromPart does not enter the query; the rows are the source's vendors that have
                // a VENDOR_HDR_MST record.
                saMultiQuery[0] = "*, SELECT VHM.VENDOR_CODE,VENDOR_NAME FROM SOURCE_DETAILS SD  INNER JOIN VENDOR_HDR_MST VHM ON VHM.VENDOR_CODE=SD.VENDOR_CODE WHERE SD.SOURCE_ID=" + iSourceID;
                eSucc = CAccessGateway.GetData(saMultiQuery, ref oDsVendor, ref rsErr);
                if (eSucc == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                {
                    throw (new Exception(rsErr));
                }
                // The key set here is what later Contains and Find lookups on this table need;
                // without a table the result stays E_UNSUCCESSFUL.
                if (oDsVendor != null && oDsVendor.Tables.Count > 0)
                {
                    oDsVendor.Tables[0].PrimaryKey = new DataColumn[] { oDsVendor.Tables[0].Columns["VENDOR_CODE"] };
                    oDsVendor.Tables[0].AcceptChanges();
                    eRetVal = CEnum.ReturnCodes.E_SUCCESS;
                }

            }
            catch (Exception errorExp)
            {
                rsErr = errorExp.Message;
                try
                {
                    oTools.ErrorLog(errorExp.ToString(), errorExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
                return eRetVal;

            }
            finally
            {
                saMultiQuery = null;
            }
            return eRetVal;
        }
        
        /// <summary>
        /// This function inserts the user selected Vendor codes into the source details
        /// </summary>
        /// <param name="SourceIdValue"></param>
        /// <param name="oDsVendor"></param>
        /// <param name="oDsVendorSearchResults"></param>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes InsertToSource_Details(int SourceIdValue, ref DataSet oDsVendor, ref DataSet oDsVendorSearchResults, ref string sErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            Int32 j = 0;
            string[] saKeys = null;
            string[] Qry = null;
            string InsertQy = "";
            ArrayList alQuery = new ArrayList(0);
            DataRow dReqVendor = null;
            object[] oValue = new object[3];
            int iIsAvailable = 0;
            try
            {
                // A null oDsVendorSearchResults or one with no tables throws here and ends in the
                // catch; an empty search result returns E_UNSUCCESSFUL without running SQL.
                if (oDsVendorSearchResults.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow individual in oDsVendorSearchResults.Tables[0].Rows)
                    {
                        oValue[0] = individual["VENDOR_CODE"].ToString();
                        iIsAvailable = 0;
                        // With no existing vendor rows every search result is treated as new;
                        // otherwise Rows.Find needs a primary key on oDsVendor's table, such as
                        // the VENDOR_CODE key set by GetApprovedVendors.
                        if (oDsVendor != null && oDsVendor.Tables.Count != 0 && oDsVendor.Tables[0].Rows.Count > 0)
                        {
                            dReqVendor = oDsVendor.Tables[0].Rows.Find(oValue[0]);
                            if (dReqVendor != null)
                            {
                                iIsAvailable = 1;
                            }
                            else
                            {
                                iIsAvailable = 0;
                            }
                        }
                        // Only vendors not already linked are queued: if the search holds A, B, C
                        // and oDsVendor holds B, inserts are built for A and C.
                        if (iIsAvailable == 0)
                        {

                            InsertQy = "INSERT INTO SOURCE_DETAILS (SOURCE_ID,VENDOR_CODE)  VALUES(" + CAccessGateway.CompileSQL(SourceIdValue.ToString()) + ",'" + CAccessGateway.CompileSQL(individual["VENDOR_CODE"].ToString()) + "')";
                            alQuery.Capacity = alQuery.Capacity + 1;
                            alQuery.Add(InsertQy);

                        }
                    }
                    if (alQuery.Capacity == 0)
                    {
                        eRetVal = CEnum.ReturnCodes.E_SUCCESS;
                    }
                    Qry = new string[alQuery.Count];
                    saKeys = new string[alQuery.Count];
                    for (j = 0; j < alQuery.Count; j++)
                    {
                        Qry[j] = alQuery[j].ToString();
                    }
                    // When every searched vendor is already linked nothing runs and the method
                    // returns E_FAILURE, which differs from the E_UNSUCCESSFUL used for errors.
                    if (Qry.Length == 0)
                    {
                        return CEnum.ReturnCodes.E_FAILURE;
                    }

                    // All queued inserts go to the gateway in one call, and its status becomes the
                    // method's result.
                    if (CAccessGateway.ExecuteSQL(Qry, ref saKeys, ref sErr) == CEnum.ReturnCodes.E_SUCCESS)
                    {
                        eRetVal = CEnum.ReturnCodes.E_SUCCESS;
                    }
                    else
                    {
                        eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
                    }
                }
            }
            catch (Exception exp)
            {
                sErr = exp.Message;
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
            }
            finally
            {
                saKeys = null;
                Qry = null;
            }
            return eRetVal;
        }

        /// <summary>
        /// Deletes Vendors from their source: table "vendor", the vendor code first, and SOURCE_ID
        /// </summary>
        /// <param name="oDsDeleVendor"></param>
        /// <param name="sErr"></param>
        /// <returns></returns>
        public CEnum.ReturnCodes DeleteVendor(ref DataSet oDsDeleVendor, ref string sErr)
        {
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;
            string[] saKeys = null;
            int iCnt = 0;
            string[] saQry = new string[1];
            try
            {
                // Tables["vendor"] yields null when the table is missing, so the Rows access
                // throws and the catch reports the message through sErr.
                if (oDsDeleVendor.Tables["vendor"].Rows.Count > 0)
                {
                    saQry = new string[oDsDeleVendor.Tables["vendor"].Rows.Count];
                    foreach (DataRow drow in oDsDeleVendor.Tables["vendor"].Rows)
                    {
                        // Column 0 of each row is read as the vendor code and SOURCE_ID is
                        // converted to int; each row becomes its own DELETE statement at the
                        // matching position of saQry.
                        saQry[iCnt] = "DELETE FROM SOURCE_DETAILS WHERE VENDOR_CODE='" + CAccessGateway.CompileSQL(drow[0].ToString()) + "' AND SOURCE_ID=" + Convert.ToInt32(drow["SOURCE_ID"]);
                        iCnt++;
                    }
                }
                // Success returns at once; any other outcome falls through to E_UNSUCCESSFUL.
                if (CAccessGateway.ExecuteSQL(saQry, ref saKeys, ref sErr) == CEnum.ReturnCodes.E_SUCCESS)
                {
                    return CEnum.ReturnCodes.E_SUCCESS;
                }
            }
            catch (Exception errExp)
            {
                sErr = errExp.Message;
                try
                {
                    oTools.ErrorLog(errExp.ToString(), errExp.Message, "", "CSourceMaster", "WMstLogics");
                }
                catch { }
            }
            return eRetVal;
        }

        /// <summary>
        /// Builds a numbered vendor list for a part in roDsVendors and returns 1 on completion or
        /// -1 otherwise. For ADD, iValue is used as the source ID for the part-and-source vendor
        /// query; for other actions it is passed to GetApprovedVendors as the source ID. Any action
        /// other than ADD or NEW returns -1 even after a successful load.
        /// </summary>
        public int GetApprovedListofVendors(int iValue, int iPartId, CEnum.Action eAction, ref DataSet roDsVendors, ref string rsErr)
        {
            int iRetVal = -1;
            int iSourceId = 0;
            int iCnt = 0;
            DataSet ods = new DataSet();
            DataRow dr = null;
            int iSno = 1;

            try
            {
                if (eAction == CEnum.Action.ADD)
                {
                    iCnt = iValue;
                }
                else
                {
                    iSourceId = iValue;
                }

                // Loads the source's vendors and sets the VENDOR_CODE key on the first table;
                // under ADD, iSourceId is still 0 here, and the rows are cleared below so only the
                // keyed table is kept.
                if (GetApprovedVendors(1, iSourceId, ref roDsVendors, ref rsErr) != CEnum.ReturnCodes.E_UNSUCCESSFUL)
                {
                    if (eAction == CEnum.Action.ADD)
                    {

                        // Rows are cleared but the table and its VENDOR_CODE key remain, so
                        // Contains below can skip repeats.
                        roDsVendors.Tables[0].Rows.Clear();
                        if (FillVendorList(iCnt, iPartId, ref ods, ref rsErr) != CEnum.ReturnCodes.E_UNSUCCESSFUL)
                        {
                            if (ods != null && ods.Tables.Count > 0 && ods.Tables[0].Rows.Count > 0)
                            {
                                if (roDsVendors != null && roDsVendors.Tables.Count > 0)
                                {
                                    foreach (DataRow single in ods.Tables[0].Rows)
                                    {
                                        // Blank codes and codes already added are skipped, and
                                        // PRIORITY numbers the kept rows 1, 2, 3 in the order they
                                        // come back. For rows A, B, A, the first A gets 1, B gets
                                        // 2 and the second A is skipped.
                                        if (single["VENDOR_CODE"].ToString() != "" && !roDsVendors.Tables[0].Rows.Contains(single["VENDOR_CODE"].ToString()))
                                        {
                                            dr = roDsVendors.Tables[0].NewRow();
                                            dr["VENDOR_CODE"] = single["VENDOR_CODE"].ToString();
                                            dr["VENDOR_NAME"] = single["VENDOR_NAME"].ToString();
                                            dr["PRIORITY"] = iSno;
                                            roDsVendors.Tables[0].Rows.Add(dr);
                                            roDsVendors.Tables[0].AcceptChanges();
                                            iSno++;
                                        }
                                    }
                                }
                            }
                            // 1 is returned even when the query yields no rows, leaving an empty
                            // list.
                            iRetVal = 1;
                        }
                    }
                    else if (eAction == CEnum.Action.NEW)
                    {
                        // An existing non-empty list from GetApprovedVendors is kept as is and
                        // still returns 1; only an empty one is filled from the part-and-source
                        // query.
                        if (roDsVendors == null || roDsVendors.Tables.Count == 0 || roDsVendors.Tables[0].Rows.Count == 0)
                        {

                            if (FillVendorList(iSourceId, iPartId, ref ods, ref rsErr) != CEnum.ReturnCodes.E_UNSUCCESSFUL)
                            {
                                if (ods != null && ods.Tables.Count > 0 && ods.Tables[0].Rows.Count > 0)
                                {
                                    if (roDsVendors != null && roDsVendors.Tables.Count > 0)
                                    {
                                        foreach (DataRow single in ods.Tables[0].Rows)
                                        {
                                            // Unlike the ADD branch, no Contains check is made
                                            // here; only blank codes are skipped before numbering.
                                            if (single["VENDOR_CODE"].ToString() != "")
                                            {
                                                dr = roDsVendors.Tables[0].NewRow();
                                                dr["VENDOR_CODE"] = single["VENDOR_CODE"].ToString();
                                                dr["VENDOR_NAME"] = single["VENDOR_NAME"].ToString();
                                                dr["PRIORITY"] = iSno;
                                                roDsVendors.Tables[0].Rows.Add(dr);
                                                roDsVendors.Tables[0].AcceptChanges();
                                                iSno++;
                                            }
                                        }
                                    }
                                }
                            }
                            iRetVal = 1;
                        }
                        else
                        {
                            iRetVal = 1;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                rsErr = exp.Message;
                try
                {
                    oTools.ErrorLog(exp.ToString(), exp.Message, "", "BOMUtilities", "BOM");
                }
                catch { }
            }
            return iRetVal;
        }

        /// <summary>
        /// Replaces a part's vendor assignments: the DELETE is queued first, then one INSERT per
        /// row, and the whole batch goes to ExecuteSQL in one call.
        /// </summary>
        public CEnum.ReturnCodes AssignVendorsToSource(int viPartId, DataSet oDsVendors, ref string rsErr)
        {
            ArrayList alQuery = new ArrayList();
            string sQry = string.Empty;
            string[] saKeys = null;
            string[] saQry = new String[1];
            CEnum.ReturnCodes eRetVal = CEnum.ReturnCodes.E_UNSUCCESSFUL;

            try
            {
                sQry = "DELETE FROM PART_SOURCE_VENDOR_DETAILS WHERE PART_ID =" + viPartId;
                // Queued unconditionally, so a null or empty oDsVendors clears every assignment
                // for the part.
                alQuery.Add(sQry);

                if (oDsVendors != null && oDsVendors.Tables.Count > 0 && oDsVendors.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drNewRow in oDsVendors.Tables[0].Rows)
                    {

                        // PRIORITY and SOURCE_ID must hold integer text; a blank value throws
                        // FormatException while the batch is being built, so no statement is sent.
                        sQry = "INSERT INTO PART_SOURCE_VENDOR_DETAILS (PART_ID, PRIORITY, VENDOR_CODE,VENDOR_REMARKS,SOURCE_ID) VALUES (" + viPartId + "," + Convert.ToInt32(drNewRow["PRIORITY"].ToString()) + ",'" + CAccessGateway.CompileSQL(drNewRow["VENDOR_CODE"].ToString()) + "','" + CAccessGateway.CompileSQL(drNewRow["VENDOR_REMARKS"].ToString()) + "'," + Convert.ToInt32(drNewRow["SOURCE_ID"].ToString()) + ")";
                        alQuery.Add(sQry);
                    }
                }
                // Always true, since the DELETE is queued first; the order in alQuery is kept by
                // CopyTo, so the delete runs before the inserts.
                if (alQuery.Count > 0)
                {
                    saQry = new string[alQuery.Count];
                    saKeys = new string[alQuery.Count];
                    alQuery.CopyTo(saQry);
                    // A gateway failure is rethrown with a fixed prefix so rsErr carries both that
                    // message and the gateway's own text.
                    if (CAccessGateway.ExecuteSQL(saQry, ref saKeys, ref rsErr) == CEnum.ReturnCodes.E_UNSUCCESSFUL)
                    {
                        throw (new Exception("Failed to assign vendors to selected part." + rsErr));
                    }
                    eRetVal = CEnum.ReturnCodes.E_SUCCESS;
                }

            }
            catch (Exception errExp)
            {
                // Unlike the other methods, this catch does not log; the message reaches the
                // caller only through rsErr.
                rsErr = errExp.Message;
            }
            finally
            {
                saKeys = null;
                sQry = null;
            }
            return eRetVal;
        }
    }


}
