/*
 * Business logic for shape master records in SHAPE_MASTER and their conversion types in
 * CONVERSION_TYPE_MASTER, all carried out through CAccessGateway with SQL text built from the
 * first row of a caller's DataSet. Create and Edit first call Validate. Validate checks required
 * fields, resolves the UOM text to a UOM_CODE and writes it back into the row, and rejects
 * duplicate shape codes. Edit and Delete also call IsShapeUsed and refuse any shape that a
 * PART_MASTER row points to. Formulas are handled apart from the rest of the row: Edit never
 * writes FORMULA, AddFormula and DeleteFormula set it, and ValidateFormula checks a formula
 * against a shape's dimension names. Each method returns a CEnum.ReturnCodes value that starts as
 * FAILED and reports text through a ref string, while the instance fields are scratch state reused
 * by several methods, so overlapping calls on one instance share them.
 */
using System;
using System.Data;
using Configuration;
using WBizLogics;
using WMsg;
using Evaluator;


namespace WMstLogics
{
    /// <summary>
    /// Holds no per-shape data. Everything a method works on arrives in its arguments or the
    /// DataSet, and results go back through the return code and ref parameters.
    /// </summary>
    public class CShapeMaster
    {
        /// <summary>
        /// Statement batch handed to CAccessGateway.ExecuteSQL. Every method that uses it assigns a
        /// fresh one-element array first, so the conversion-type methods setting it to null in
        /// finally does not affect later calls.
        /// </summary>
        String[] ssql;
        /// <summary>
        /// Scratch row count written through ref by GetCount in both Validate and IsShapeUsed.
        /// </summary>
        int iCount = 0;
        /// <summary>
        /// Scratch WHERE text for the GetCount calls in Validate and IsShapeUsed.
        /// </summary>
        string sFilterQuery = string.Empty;
        /// <summary>
        /// Shared error text. Gateway calls write failure text here by ref. Create and Edit also
        /// pass it to Validate as the message slot, then throw it so their catch blocks copy it
        /// into the caller's message.
        /// </summary>
        string sErr = string.Empty;

        public CShapeMaster()
		{ }

        /// <summary>
        /// Checks the first row of table 0 for the given action and sets rIsValid true only on the
        /// path that returns SUCCESS. A failed check leaves rIsValid unchanged and returns FAILED
        /// with the reason in ValidateMsg, and gateway failures are thrown and caught into the same
        /// pair. A null or empty DataSet, or an action other than ADD or EDIT, skips every check
        /// and counts as valid.
        /// </summary>
        public CEnum.ReturnCodes Validate(ref DataSet oDsShapeMaster, ref Boolean rIsValid, string rsAction, ref string ValidateMsg)
        {
            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 

            string sUom = string.Empty;
           
            try
            {
                

                if (oDsShapeMaster != null && oDsShapeMaster.Tables.Count > 0 && oDsShapeMaster.Tables[0].Rows.Count > 0)
                {

                    // Required fields are checked in the order SHAPE_CODE, SHAPE_DESC, UOM,
                    // stopping at the first blank one, so one message is returned at a time. Trim
                    // makes a value of only spaces count as blank.
                    if (rsAction == "ADD" || rsAction == "EDIT")
                    {
                        if (oDsShapeMaster.Tables[0].Rows[0]["SHAPE_CODE"].ToString().Trim() == string.Empty)
                        {
                            ValidateMsg = "Please enter Shape Code.";
                            return rRet;
                        }
                        if (oDsShapeMaster.Tables[0].Rows[0]["SHAPE_DESC"].ToString().Trim() == string.Empty)
                        {
                            ValidateMsg = "Please enter Shape Description.";
                            return rRet;
                        }


                        if (oDsShapeMaster.Tables[0].Rows[0]["UOM"].ToString().Trim() == string.Empty)
                        {
                            ValidateMsg = "Please enter UOM.";
                            return rRet;
                        }


                        // The row holds the UOM text, while the stored value is the matching
                        // UOM_CODE from UOM_MSTR. An empty lookup result means no UOM_MSTR row has
                        // that text.
                        sUom =string.Empty;
                        TranRet = CAccessGateway.GetFieldValue("UOM_CODE",
                                                     "UOM_MSTR",
                                                     " UOM='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["UOM"].ToString()) + "'",
                                                          ref sUom, ref sErr);
                        if (TranRet == CEnum.ReturnCodes.FAILED)
                        {
                            throw new Exception(sErr);
                        }

                        if (sUom == "")
                        {
                            ValidateMsg = "Please enter a  valid UOM.";
                            return rRet;
                        }

                        // Writing the code back into the row is required: Create and Edit read
                        // UOM_CODE, not UOM, when building their SQL.
                        oDsShapeMaster.Tables[0].Rows[0]["UOM_CODE"] = sUom;

                        // The EDIT check rejects the row only when the stored FORMULA and the
                        // incoming FORMULA are both non-empty. Once DeleteFormula blanks the
                        // stored value, or the incoming FORMULA is empty, the check passes.
                        if (rsAction == "EDIT")
                        {
                            // This inner handler returns FAILED with the message itself, so a
                            // failing lookup here never reaches the outer catch.
                            try
                            {
                                string sFormula = string.Empty;
                                TranRet = CAccessGateway.GetFieldValue("FORMULA",
                                                             "SHAPE_MASTER",
                                                             " SHAPE_ID='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_ID"].ToString()) + "'",
                                                                  ref sFormula, ref sErr);
                                if (TranRet == CEnum.ReturnCodes.FAILED)
                                {
                                    throw new Exception(sErr);
                                }
                                if (sFormula != "" && oDsShapeMaster.Tables[0].Rows[0]["FORMULA"].ToString() != "")
                                {
                                    ValidateMsg = "You cannot edit Shape, Formula already created.  ";
                                    return rRet;
                                }

                            }
                            catch (Exception ex)
                            {
                                ValidateMsg = ex.Message;
                                return rRet;
                            }
                        }
                    }

                    // Duplicate-code check. For ADD, any existing row with the same SHAPE_CODE
                    // blocks the save. For EDIT, the row's own SHAPE_ID is excluded: editing shape
                    // 7 with code RB counts rows with that code and SHAPE_ID <> 7, so only another
                    // shape using RB gives a count above zero.
                    switch (rsAction)
                    {
                        case "ADD":
                            sFilterQuery = "SHAPE_CODE='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_CODE"].ToString()) + "'";
                            iCount = 0;
                            TranRet = CAccessGateway.GetCount("SHAPE_MASTER", sFilterQuery, ref iCount, ref sErr);
                            if (TranRet == CEnum.ReturnCodes.FAILED)
                            {
 
                                throw new Exception(sErr);
 
                            }
                            if (iCount > 0)
                            {
                                ValidateMsg = "Shape Code already exists .";
                                return rRet;                                          


                            }

                            break;
                        case "EDIT":
                            // Convert.ToInt32 on a DBNull SHAPE_ID throws, and the outer catch
                            // turns that into FAILED with the exception text.
                            sFilterQuery = "SHAPE_CODE='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_CODE"].ToString()) + "' and SHAPE_ID <> " + Convert.ToInt32(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_ID"]);
                            iCount = 0;
                            TranRet = CAccessGateway.GetCount("SHAPE_MASTER", sFilterQuery, ref iCount, ref sErr);
                            if (TranRet == CEnum.ReturnCodes.FAILED)
                            {

                                throw new Exception(sErr);

                            }
                            if (iCount > 0)
                            {
                                ValidateMsg = "Shape Code already exists. ";
                                return rRet;

                            }

                            break;

                    }

                   

                }
               
                // Reached only when every check that applies to the action passed or was skipped.
                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {

                ValidateMsg = ex.Message;
                return rRet;
            }
            rIsValid = true;
            return rRet;
        }

        /// <summary>
        /// Validates the row as ADD, takes the next id from the NEXT_SHAPE_ID counter in
        /// SYS_COUNTERS and inserts one SHAPE_MASTER row. On success it writes the id into the
        /// row's SHAPE_ID and into riShapeId. A validation failure comes back from Validate as
        /// FAILED with its reason in sErr, so it is thrown here and lands in CreateMsg through the
        /// catch.
        /// </summary>
        public CEnum.ReturnCodes Create(ref DataSet oDsShapeMaster, ref Int32 riShapeId, ref string CreateMsg)
        {
            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 
            String[] arParams = new String[1];
                      
             bool rbIsValid = false;
             string sCurrDate = string.Empty;
      
            try
            {
                
                TranRet = Validate(ref oDsShapeMaster, ref rbIsValid, "ADD", ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {

                    throw new Exception(sErr);


                }
               
                if (!rbIsValid)
                {
                    CreateMsg = sErr;
                    return rRet;

                }


                Int32 iNextId = 0;
                // Any gateway failure from the counter call aborts before the insert statement is
                // built.
                TranRet = CAccessGateway.GetNextID("NEXT_SHAPE_ID", "SYS_COUNTERS", ref iNextId, ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {

                    throw new Exception(sErr);
                }

                TranRet = CAccessGateway.GetDate(ref sCurrDate, ref sErr);
                sCurrDate = Convert.ToDateTime(sCurrDate).ToShortDateString();



               

              

                ssql = new String[1];
                // The column list and the value list must stay in the same order: id, code,
                // description, DIMENSION1-9, CONSTANT1-9, UOM_CODE, FORMULA. Every value,
                // including the numeric id, is placed between single quotes after its row value
                // goes through CompileSQL. UOM_CODE here is the value Validate wrote into the row.
                ssql[0] = " Insert into SHAPE_MASTER (SHAPE_ID,SHAPE_CODE,SHAPE_DESC, DIMENSION1,DIMENSION2,DIMENSION3,DIMENSION4,DIMENSION5,DIMENSION6,DIMENSION7,DIMENSION8,DIMENSION9 , "+
                " CONSTANT1,CONSTANT2,CONSTANT3,CONSTANT4,CONSTANT5,CONSTANT6 ,CONSTANT7,CONSTANT8,CONSTANT9 , UOM_CODE,FORMULA ) VALUES ('" +
                 iNextId + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_CODE"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_DESC"].ToString()) + "' ,'"+

                           CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION1"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION2"].ToString()) +
                      "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION3"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION4"].ToString()) +
                       "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION5"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION6"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION7"].ToString()) +
                       "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION8"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION9"].ToString()) +



               "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT1"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT2"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT3"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT4"].ToString()) +
               "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT5"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT6"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT7"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT8"].ToString()) +
               "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT9"].ToString()) +

                      



                "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["UOM_CODE"].ToString()) + "','" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["FORMULA"].ToString()) +

                "')";

                // ExecuteSQL takes an array of statements, and this batch holds only the single
                // insert.
                TranRet = CAccessGateway.ExecuteSQL(ssql, ref arParams, ref sErr);

                if (TranRet == CEnum.ReturnCodes.FAILED)
                {

                    throw new Exception(sErr);

                }
                if (TranRet == CEnum.ReturnCodes.SUCCESS)
                {

                    
                    CreateMsg = "Shape Created successfully. ";




                    // AcceptChanges runs after the new id is written, so the whole DataSet is left
                    // with no pending changes for the caller.
                    oDsShapeMaster.Tables[0].Rows[0]["SHAPE_ID"] = iNextId;
                    oDsShapeMaster.AcceptChanges();
                    riShapeId = iNextId;




                }

                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                CreateMsg = ex.Message;
                return rRet;
            }
            finally
            {

                arParams = null;
                
               
                
                sCurrDate = null;

            }

            return rRet;

        }

        /// <summary>
        /// Rejects the edit when any part uses the shape, then validates the row as EDIT and
        /// rewrites every column except SHAPE_ID and FORMULA. The usage check runs before Validate,
        /// so a shape in use gets the usage message even if other fields are also invalid. FORMULA
        /// is changed only through AddFormula and DeleteFormula.
        /// </summary>
        public CEnum.ReturnCodes Edit(ref DataSet oDsShapeMaster, ref string EditMsg)
        {
            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED;
            String[] arParams = new String[1];
           
          
            bool rbIsValid = false;
            string sCurrDate = string.Empty;
           
           
            bool bIsShapeUsed = false;

            try
            {

                // SHAPE_ID is read through ToString and then Convert.ToInt32, so a blank or
                // non-numeric id throws FormatException and the catch returns its text in EditMsg.
                TranRet = IsShapeUsed(Convert.ToInt32(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_ID"].ToString()), ref bIsShapeUsed, ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {
                    throw new Exception(sErr);

                }

                if (bIsShapeUsed)
                {
                    EditMsg = "You cannot edit, Shape already used in Part.";
                    return rRet;
                }

                TranRet = Validate(ref oDsShapeMaster, ref rbIsValid, "EDIT", ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {

                    throw new Exception(sErr);
                }


                if (!rbIsValid)
                {
                    EditMsg = sErr;
                    return rRet;

                }

                

                TranRet = CAccessGateway.GetDate(ref sCurrDate, ref sErr);
                sCurrDate = Convert.ToDateTime(sCurrDate).ToShortDateString();


                ssql = new String[1];
                // Uses the same columns as Create apart from FORMULA. The WHERE compares against
                // the integer id, so only rows with that SHAPE_ID are updated.
                ssql[0] = "update  SHAPE_MASTER set SHAPE_CODE ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_CODE"].ToString()) +
                                                  "',SHAPE_DESC ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_DESC"].ToString()) +
    
                                                          "',DIMENSION1 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION1"].ToString()) +
                                           "',DIMENSION2 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION2"].ToString()) +
                                            "',DIMENSION3 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION3"].ToString()) +
                                              "',DIMENSION4 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION4"].ToString()) +
                                              "',DIMENSION5 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION5"].ToString()) +
                                          "',DIMENSION6 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION6"].ToString()) +
                                          "',DIMENSION7 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION7"].ToString()) +
                                         "',DIMENSION8 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION8"].ToString()) +
                                             "',DIMENSION9 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["DIMENSION9"].ToString()) +




                   "',CONSTANT1 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT1"].ToString()) +
                                  "',CONSTANT2 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT2"].ToString()) +
                                   "',CONSTANT3 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT3"].ToString()) +
                                     "',CONSTANT4 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT4"].ToString()) +
                                     "',CONSTANT5 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT5"].ToString()) +
                                 "',CONSTANT6 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT6"].ToString()) +
                                 "',CONSTANT7 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT7"].ToString()) +
                                "',CONSTANT8 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT8"].ToString()) +
                                    "',CONSTANT9 ='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["CONSTANT9"].ToString()) +
                                       "',UOM_CODE='" + CAccessGateway.CompileSQL(oDsShapeMaster.Tables[0].Rows[0]["UOM_CODE"].ToString()) +
                                    "' where SHAPE_ID = " + Convert.ToInt32(oDsShapeMaster.Tables[0].Rows[0]["SHAPE_ID"].ToString());

                TranRet = CAccessGateway.ExecuteSQL(ssql, ref arParams, ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {

                    throw new Exception(sErr);

                }

                if (TranRet == CEnum.ReturnCodes.SUCCESS)
                {
                    EditMsg = "Updated successfully.  ";
                  
                }
                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                EditMsg = ex.Message;
                return rRet;
            }
            finally
            {
                arParams = null;
                sCurrDate = null;
            }

            return rRet;

        }


        /// <summary>
        /// Overwrites the stored FORMULA for one shape with the given text without checking it;
        /// ValidateFormula is the check for that. sFormula is passed by ref but not changed. Once a
        /// formula is stored, Validate refuses EDIT on that shape while the incoming row also
        /// carries a formula.
        /// </summary>
        public CEnum.ReturnCodes AddFormula(int iShapeId, ref string sFormula,ref string AddFormulaMsg)
        {
            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED;
            String[] arParams = new String[1];
            
            string sCurrDate = string.Empty;


            try
            {
                
                TranRet = CAccessGateway.GetDate(ref sCurrDate, ref sErr);
                sCurrDate = Convert.ToDateTime(sCurrDate).ToShortDateString();

                ssql = new String[1];
                ssql[0] = "update  SHAPE_MASTER set FORMULA= '" + CAccessGateway.CompileSQL(sFormula) + "' where SHAPE_ID = " + iShapeId;

                TranRet = CAccessGateway.ExecuteSQL(ssql, ref arParams, ref sErr);

                if (TranRet == CEnum.ReturnCodes.FAILED)
                {
                    throw new Exception(sErr);
                }

                if (TranRet == CEnum.ReturnCodes.SUCCESS)
                {
                    AddFormulaMsg = "Formula Saved successfully. ";

                }
                rRet = CEnum.ReturnCodes.SUCCESS;
             }
            catch (Exception ex)
            {
                AddFormulaMsg = ex.Message;
                return rRet;
            }
            finally
            {
                arParams = null;

                sCurrDate = null;
            }

            return rRet;

        }
        /// <summary>
        /// Sets the stored FORMULA to an empty string rather than NULL. Validate's EDIT check
        /// treats the empty string as no formula, so the shape becomes editable again.
        /// </summary>
        public CEnum.ReturnCodes DeleteFormula(int iShapeId, ref string DeleteFormulaMsg)
        {
            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 
            String[] arParams = new String[1];
            

            try
            {
               
                ssql = new String[1];
                ssql[0] = "update  SHAPE_MASTER set FORMULA = '' where SHAPE_ID = " + iShapeId;

                TranRet = CAccessGateway.ExecuteSQL(ssql, ref arParams, ref sErr);

                if (TranRet == CEnum.ReturnCodes.FAILED)
                {
                    throw new Exception(sErr);
                }

                if (TranRet == CEnum.ReturnCodes.SUCCESS)
                {
                    DeleteFormulaMsg = "Formula Deleted successfully. ";

                }
                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                DeleteFormulaMsg = ex.Message;
                return rRet;
            }
            finally
            {
                arParams = null;
            }

            return rRet;

        }

        /// <summary>
        /// Deletes one shape after IsShapeUsed reports that no PART_MASTER row refers to it. An
        /// error message is the fixed text followed directly by the exception message.
        /// </summary>
        public CEnum.ReturnCodes Delete(int iShapeId, ref string DeleteMsg)
        {
            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED;         


            bool bIsShapeUsed = false;
            String[] arParams = new String[1];

            try
            {
                TranRet = IsShapeUsed(iShapeId, ref bIsShapeUsed, ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {
                    throw new Exception(sErr);

                }

                if (bIsShapeUsed)
                {
                    DeleteMsg = "You cannot Delete, Shape already used in Part.";
                    return rRet;
                }

               

                ssql = new String[1];
                ssql[0] = "Delete from  SHAPE_MASTER  where SHAPE_ID =" + iShapeId;

                TranRet = CAccessGateway.ExecuteSQL(ssql, ref arParams, ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {

                    throw new Exception(sErr);

                }
           

                if (TranRet == CEnum.ReturnCodes.SUCCESS)
                {
                    DeleteMsg = "Shape Deleted Successfully.";
                   

                }
                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                DeleteMsg = "Failed to  Delete Shape."+  ex.Message;
                return rRet;
            }
            finally
            {
                arParams = null;
            }

            return rRet;

        }


        /// <summary>
        /// Counts PART_MASTER rows whose SHAPE_ID equals the id and sets bShapeUsed true when there
        /// is at least one. bShapeUsed is cleared first, so a failed count leaves it false and
        /// callers must check the return code, as Edit and Delete do before reading the flag.
        /// </summary>
        public CEnum.ReturnCodes IsShapeUsed(int riShapeId, ref Boolean bShapeUsed, ref string IsShapeUsedErr)
        {
            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 
            try
            {

                bShapeUsed = false;

            
                
                sFilterQuery = "SHAPE_ID =" + riShapeId;
                TranRet = CAccessGateway.GetCount("PART_MASTER", sFilterQuery, ref iCount, ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {

                    throw new Exception(sErr);

                }
                // A negative count matches neither branch and keeps the false set at the start.
                if (iCount > 0)
                {
                    bShapeUsed = true;

                }

                if (iCount == 0)
                {
                    bShapeUsed = false;

                }
                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                IsShapeUsedErr = ex.Message;
                return rRet;
            }

            return rRet;
        }


        /// <summary>
        /// Loads every shape together with its UOM text. The join is written in the WHERE clause,
        /// so it acts as an inner join: a shape whose UOM_CODE has no UOM_MSTR row is left out.
        /// Every GetData call in this class passes its query as one string beginning with "*,".
        /// </summary>
        public CEnum.ReturnCodes GetShapeDetails(ref DataSet oDs, ref string srErrPartDetails)
        {

            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 
            string[] arParams = new string[1];
    
            try
            {

                arParams[0] = "*,SELECT SM.*,UM.UOM FROM SHAPE_MASTER SM,UOM_MSTR UM where SM.UOM_CODE =UM.UOM_code ";

                TranRet = CAccessGateway.GetData(arParams, ref oDs, ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {
                    throw new Exception(sErr);

                }

                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                srErrPartDetails = ex.Message;
                return rRet;

            }
            finally
            {
                arParams = null;


               

            }

            return rRet;
        }

        /// <summary>
        /// Uses the same join, limited to one SHAPE_ID. It adds columns DIM_VALUE_1 to DIM_VALUE_9
        /// holding empty strings, one per DIMENSION column, so the returned table already contains
        /// them.
        /// </summary>
        public CEnum.ReturnCodes GetShapeDetails(int iShapeId, ref DataSet oDs, ref string sShapeDetailsMsg)
        {

            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 
            string[] arParams = new string[1];

            try
            {


                arParams[0] = "*,SELECT SM.*,UM.UOM,'' as DIM_VALUE_1,'' as DIM_VALUE_2,'' as DIM_VALUE_3,'' as DIM_VALUE_4,'' as DIM_VALUE_5,'' as DIM_VALUE_6,'' as DIM_VALUE_7,'' as DIM_VALUE_8,'' as DIM_VALUE_9 FROM SHAPE_MASTER SM,UOM_MSTR UM where SHAPE_ID= " + iShapeId + " and  SM.UOM_CODE =UM.UOM_code ";

                

                TranRet = CAccessGateway.GetData(arParams, ref oDs, ref sErr);
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {
                    throw new Exception(sErr);

                }
                
                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                sShapeDetailsMsg = ex.Message;
                return rRet;

            }
            finally
            {
                arParams = null;


               

            }

            return rRet;
        }


        /// <summary>
        /// Returns SUCCESS when the formula uses only the shape's dimension names, digits, spaces,
        /// + - * / ^ ( ) and the decimal point, and Evaluator can evaluate it. No message is
        /// returned: a null or empty DataSet, a disallowed character, a null sFormula or an
        /// evaluation error all give FAILED.
        /// </summary>
        public CEnum.ReturnCodes ValidateFormula(DataSet oDsShapeDetails, string sFormula)
        {


            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 
            try
            {
                int iNum;  
                string sFormulaOrg = string.Empty;
                string sFormulaRep = string.Empty;
                string sChar = string.Empty;
             


                sFormulaOrg = sFormula.Trim();
                sFormulaRep = sFormula.Trim();
             



                if (oDsShapeDetails != null && oDsShapeDetails.Tables.Count != 0 && oDsShapeDetails.Tables[0].Rows.Count != 0)
                {
                    string sDimensionField = string.Empty;
                    // iCount here is a local loop counter that hides the field of the same name.
                    // Each non-empty DIMENSION value is replaced by "1 ". For example, with
                    // DIMENSION1 = L and DIMENSION2 = W, the formula L*W/2 becomes "1 *1 /2".
                    for (int iCount = 1; iCount <= 9; iCount++)
                    {
                        sDimensionField = "DIMENSION" + iCount;
                        if (oDsShapeDetails.Tables[0].Rows[0][sDimensionField].ToString() != "")
                        {
                            sFormulaRep = sFormulaRep.Replace(oDsShapeDetails.Tables[0].Rows[0][sDimensionField].ToString(), "1 ");
                        }


                    }

                    for (int i = 0; i < sFormulaRep.Length; i++)
                    {
                        sChar = sFormulaRep.Substring(i, 1);
                        // Int32.TryParse on a single character succeeds only for a digit. Any
                        // letter left after the replacements, such as a misspelled dimension name,
                        // makes the method return FAILED here.
                        if (sChar != " " && sChar != "*" && sChar != "+" && sChar != "-" && sChar != "/" && sChar != "^" && sChar != ")" && sChar != "(" && sChar != ".")
                        {
                            if (!(Int32.TryParse(sChar, out iNum)))
                            {
                                return rRet;

                            }
                        }
                    }

                    // Spaces are removed only after the character check, so "1 *1 /2" is evaluated
                    // as 1*1/2.
                    sFormulaRep = sFormulaRep.Replace(" ", "");


                    // The evaluated result is discarded. Only whether evaluation throws decides
                    // the outcome, and a throw is caught as FAILED.
                    Evaluator.Evaluator.EvalToString(sFormulaRep);

                    rRet = CEnum.ReturnCodes.SUCCESS;
                }
                else
                {
                    return rRet;


                }


                
            }
            catch (Exception)
            {

                return rRet;
            }
            return rRet;


        }




        /// <summary>
        /// Loads every conversion type with its shape code and with the shape's UOM_CODE as
        /// INPUT_UOM, sorted by CON_TYPE. On success CON_ID becomes the table's primary key, so
        /// Rows.Find can locate a row by id, and AcceptChanges clears row state. A gateway failure
        /// is not thrown here: rRet stays FAILED with rsErr as GetData left it, and a result with
        /// no tables is also FAILED.
        /// </summary>
        public CEnum.ReturnCodes GetConversionTypes(ref DataSet roDsConversionTypes, ref string rsErr)
        {

            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED;
            string[] arParams = new string[1];
            try
            {

                arParams[0] = "*,SELECT CON_ID,CON_TYPE,CON_UOM,CON_FORMULA,SHAPE_CODE,CTM.SHAPE_ID,SHPM.UOM_CODE AS INPUT_UOM FROM CONVERSION_TYPE_MASTER CTM INNER JOIN SHAPE_MASTER SHPM ON CTM.SHAPE_ID= SHPM.SHAPE_ID order by CON_TYPE";

                TranRet = CAccessGateway.GetData(arParams, ref roDsConversionTypes, ref rsErr);
                if (TranRet == CEnum.ReturnCodes.SUCCESS)
                {

                    if (roDsConversionTypes != null && roDsConversionTypes.Tables.Count > 0)
                    {
                        roDsConversionTypes.Tables[0].PrimaryKey = new DataColumn[] { roDsConversionTypes.Tables[0].Columns["CON_ID"] };
                        roDsConversionTypes.Tables[0].AcceptChanges();
                        rRet = CEnum.ReturnCodes.SUCCESS;
                    }

                }
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            finally
            {
                arParams = null;


            }


            return rRet;

        }

        public CEnum.ReturnCodes GetConversionTypes(int iShapeId, ref DataSet oDs, ref string sGetConversionTypesMsg)
        {

            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED;
            string[] arParams = new string[1];
            try
            {


                // Runs the same join filtered to one shape, with an empty CON_FACT column added.
                // No primary key is set on this result, and a failure is thrown into
                // sGetConversionTypesMsg.
                arParams[0] = "*,SELECT CON_ID,CON_TYPE,CON_UOM,CON_FORMULA,SHAPE_CODE,CTM.SHAPE_ID,SHPM.UOM_CODE AS INPUT_UOM,'' as CON_FACT  FROM CONVERSION_TYPE_MASTER CTM INNER JOIN SHAPE_MASTER SHPM ON CTM.SHAPE_ID= SHPM.SHAPE_ID  where CTM.SHAPE_ID= " + iShapeId + " order by CON_TYPE";

                TranRet = CAccessGateway.GetData(arParams, ref oDs, ref sErr);  
                if (TranRet == CEnum.ReturnCodes.FAILED)
                {
                    throw new Exception(sErr);

                }
                
                rRet = CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                sGetConversionTypesMsg = ex.Message;
                return rRet;

            }
            finally
            {
                arParams = null;




            }

            return rRet;
        }

        /// <summary>
        /// Inserts one conversion type from the first row after these checks, in order: SHAPE_ID is
        /// not zero, CON_TYPE and CON_UOM are not empty, and a non-empty CON_FORMULA is allowed
        /// only when bFormulaEvaluated is true. Each failed check sets rsErr to a message looked up
        /// by key from MsgManager and returns FAILED. On success the new id is written to the row's
        /// CON_ID and the table's changes are accepted.
        /// </summary>
        public CEnum.ReturnCodes CreateConversionType(Boolean bFormulaEvaluated, ref DataSet roDsConversionTypes, ref string rsErr)
        {

            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED;                 
            ssql = new String[1];

            string[] arParams = new String[1];
           
          
           
             int iNextId = -1;
               try
            {

                if (roDsConversionTypes != null && roDsConversionTypes.Tables.Count > 0 && roDsConversionTypes.Tables[0].Rows.Count > 0)
                {

                    // SHAPE_ID goes through ToString and Convert.ToInt32, so a blank value throws
                    // and is reported through the catch instead of through a keyed message.
                    if (Convert.ToInt32(roDsConversionTypes.Tables[0].Rows[0]["SHAPE_ID"].ToString()) == 0)
                    {
                        rsErr = MsgManager.GetMessage("M_3505");
                        return rRet;
                       
                     }
                if (roDsConversionTypes.Tables[0].Rows[0]["CON_TYPE"].ToString().Equals(""))
                {
                    rsErr = MsgManager.GetMessage("M_5536");

                    return rRet;

                }
                if (roDsConversionTypes.Tables[0].Rows[0]["CON_UOM"].ToString().Equals(""))
                {
                   
                    rsErr = MsgManager.GetMessage("M_5537");

                    return rRet;

                }

                // bFormulaEvaluated is supplied by the caller; this method does not evaluate the
                // formula itself. An empty formula needs no flag.
                if (!bFormulaEvaluated && roDsConversionTypes.Tables[0].Rows[0]["CON_FORMULA"].ToString() != "")
                {
                    rsErr = MsgManager.GetMessage("M_6655");
                   return rRet;

                }

                TranRet = CAccessGateway.GetNextID("NEXT_CONV_TYPE_ID", "SYS_COUNTERS", ref iNextId, ref rsErr);
                // A failed counter call, or a next id of zero or less, gives the M_5966 message
                // instead of an insert.
                if (TranRet == CEnum.ReturnCodes.SUCCESS && iNextId > 0)

                {
                        // With no formula, the insert leaves CON_FORMULA out of the column list,
                        // so that column gets whatever the database assigns to an omitted column.
                        if (roDsConversionTypes.Tables[0].Rows[0]["CON_FORMULA"].ToString() != "")
                        {
                            ssql[0] = "INSERT INTO CONVERSION_TYPE_MASTER (CON_ID,CON_TYPE,CON_UOM,CON_FORMULA,SHAPE_ID) Values (" + iNextId + ",'" + CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_TYPE"].ToString()) +
                                "','" + CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_UOM"].ToString()) + "','" + CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_FORMULA"].ToString()) + "'," +
                                Convert.ToInt32(roDsConversionTypes.Tables[0].Rows[0]["SHAPE_ID"].ToString()) + ")";
                        }
                        else
                        {
                            ssql[0] = "INSERT INTO CONVERSION_TYPE_MASTER (CON_ID,CON_TYPE,CON_UOM,SHAPE_ID) Values (" + iNextId + ",'" + CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_TYPE"].ToString()) +
                                "','" + CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_UOM"].ToString()) + "'," +
                                Convert.ToInt32(roDsConversionTypes.Tables[0].Rows[0]["SHAPE_ID"].ToString()) + ")";
                        }

                        TranRet = CAccessGateway.ExecuteSQL(ssql, ref arParams, ref rsErr);
                        // If the insert does not succeed, rRet stays FAILED and nothing is thrown;
                        // rsErr holds whatever ExecuteSQL wrote through its ref parameter.
                        if (TranRet == CEnum.ReturnCodes.SUCCESS)
                        {

                            roDsConversionTypes.Tables[0].Rows[0]["CON_ID"] = iNextId;
                            roDsConversionTypes.Tables[0].AcceptChanges();
                          
                            rRet = CEnum.ReturnCodes.SUCCESS;
                        }
                       


                }
                else
                {
                    rsErr = MsgManager.GetMessage("M_5966");

                }
                }

                    else
                    {
                        // Reached for a null DataSet, a DataSet with no tables, or a table with no
                        // rows.
                        rsErr = MsgManager.GetMessage("M_5576");

                    }

               
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return rRet;
            }
            finally
            {
                ssql = null;

                arParams = null;

            }

            return rRet;


        }

        /// <summary>
        /// Updates one conversion type by CON_ID, which must be greater than zero. A zero or
        /// negative id, or a missing row, gives the M_5576 message. The field checks and the
        /// formula flag rule match CreateConversionType. Unlike CreateConversionType, the row's
        /// changes are not accepted here.
        /// </summary>
        public CEnum.ReturnCodes UpdateConversionTypes(Boolean bFormulaEvaluated, ref DataSet roDsConversionTypes, ref string rsErr)
        {

            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 
            ssql = new String[1];
            string[] arParams = new String[1];

            
           
               try
            {
                if (roDsConversionTypes != null && roDsConversionTypes.Tables.Count > 0 && roDsConversionTypes.Tables[0].Rows.Count > 0)
                {

                    // CON_ID is converted through ToString, so a DBNull or blank id throws, and
                    // its message ends up in rsErr through the catch.
                    if (Convert.ToInt32(roDsConversionTypes.Tables[0].Rows[0]["CON_ID"].ToString()) > 0)
                    {
                        if (Convert.ToInt32(roDsConversionTypes.Tables[0].Rows[0]["SHAPE_ID"].ToString()) == 0)
                        {
                            rsErr = MsgManager.GetMessage("M_3505");
                            return rRet;                             

                        }
                        if (roDsConversionTypes.Tables[0].Rows[0]["CON_TYPE"].ToString().Equals(""))
                        {
                            rsErr = MsgManager.GetMessage("M_5536");

                            return rRet;

                        }
                        if (roDsConversionTypes.Tables[0].Rows[0]["CON_UOM"].ToString().Equals(""))
                        {

                            rsErr = MsgManager.GetMessage("M_5537");

                            return rRet;

                        }

                        if (!bFormulaEvaluated && roDsConversionTypes.Tables[0].Rows[0]["CON_FORMULA"].ToString() != "")
                        {
                            rsErr = MsgManager.GetMessage("M_6655");

                            return rRet;

                        }

                        // When CON_FORMULA is empty, the UPDATE leaves that column out, so an
                        // existing stored formula is kept rather than cleared.
                        if (roDsConversionTypes.Tables[0].Rows[0]["CON_FORMULA"].ToString() != "")
                          {
                        ssql[0] = "UPDATE CONVERSION_TYPE_MASTER SET CON_TYPE ='" + CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_TYPE"].ToString()) + "', CON_UOM='" +
                            CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_UOM"].ToString()) + "',CON_FORMULA='" + CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_FORMULA"].ToString()) + "' WHERE CON_ID=" + Convert.ToInt32(roDsConversionTypes.Tables[0].Rows[0]["CON_ID"].ToString());
                           }
                        else
                        {
                            ssql[0] = "UPDATE CONVERSION_TYPE_MASTER SET CON_TYPE ='" + CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_TYPE"].ToString()) + "', CON_UOM='" +
                            CAccessGateway.CompileSQL(roDsConversionTypes.Tables[0].Rows[0]["CON_UOM"].ToString()) + "' WHERE CON_ID=" + Convert.ToInt32(roDsConversionTypes.Tables[0].Rows[0]["CON_ID"].ToString());
                        }

                        TranRet = CAccessGateway.ExecuteSQL(ssql, ref arParams, ref rsErr);

                        if (TranRet == CEnum.ReturnCodes.SUCCESS)
                        {
                            
                            rRet = CEnum.ReturnCodes.SUCCESS;
                        }

                        
                    }
                    else
                    {
                        rsErr = MsgManager.GetMessage("M_5576");

                    }

                 }
                else
                {
                    rsErr = MsgManager.GetMessage("M_5576");

                }
                
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            finally
            {
                ssql = null;

                arParams = null;

            }

            return rRet;


        }

        /// <summary>
        /// Deletes the conversion type with the given CON_ID and returns SUCCESS only when
        /// ExecuteSQL does. A gateway failure leaves rRet FAILED without throwing, and only an
        /// exception writes its message into rsErr here.
        /// </summary>
        public CEnum.ReturnCodes DeleteConversionType(int iConv_Id, ref string rsErr)
        {

            CEnum.ReturnCodes TranRet = CEnum.ReturnCodes.FAILED;
            CEnum.ReturnCodes rRet = CEnum.ReturnCodes.FAILED; 
            ssql = new String[1];
            string[] arParams = new String[1];
           
            try
            {
                ssql[0] = "Delete from CONVERSION_TYPE_MASTER Where CON_ID = " + iConv_Id;

                TranRet = CAccessGateway.ExecuteSQL(ssql, ref arParams, ref rsErr);
                if (TranRet == CEnum.ReturnCodes.SUCCESS)
                {
                    
                    rRet = CEnum.ReturnCodes.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
            }
            finally
            {
                ssql = null;

                arParams = null;


            }

            return rRet;


        }




    }
}
