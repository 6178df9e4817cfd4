/*
 * Runs the master-data classes once, in order, against the database. It first seeds a unit and two
 * vendor rows through the gateway. It then creates and reads back a part type, a shape with a
 * formula, a source with two vendors and a sub item series, and prints each call's return code and
 * message. Each step passes a one-row DataSet built by Row, and later steps take the new id from
 * that row or from a ref argument. sMsg is shared by every call, and Print empties it after each
 * one.
 */
using System;
using System.Data;
using WBizLogics;

namespace WMstLogics.Example
{
    /// <summary>
    /// One short example of the library, as a screen of the larger program calls it: it creates
    /// and lists a part type, a shape, a source with its vendors and a sub item series.
    /// </summary>
    public class CExample
    {
        public static void Main()
        {
            string sMsg = string.Empty;
            // ExecuteSQL only needs this as a ref argument; it stays null here.
            string[] saKeys = null;
            // The codes of this run, so that the example can run again.
            string sRun = DateTime.Now.ToString("HHmmss");
            // Must be set before the first save, or the rows carry the empty default name; the
            // part type listing below shows it back in CREATED_BY.
            CAccessGateway.msLoginName = "example";

            // Rows that other parts of the program own: a UOM and two vendors.
            Print("CAccessGateway.ExecuteSQL", CAccessGateway.ExecuteSQL(new string[] {
                "INSERT INTO UOM_MSTR VALUES ('KG', 'Kilogram') ON CONFLICT DO NOTHING",
                "INSERT INTO VENDOR_HDR_MST VALUES ('V1', 'Northern Steel'), ('V2', 'Delta Metals') ON CONFLICT DO NOTHING" }, ref saKeys, ref sMsg), ref sMsg);

            CPartTypeMaster oPartType = new CPartTypeMaster();
            // Each column takes its value's type, so PART_TYPE_ID is an int column holding 0;
            // after Create the tests show the new id written into this same row.
            DataSet oDs = Row("PART_TYPE_ID", 0, "PART_TYPE_CODE", "PT" + sRun, "PART_TYPE_DESC", "Plate", "IS_ASSEMBLY", "NO");
            Print("CPartTypeMaster.Create", oPartType.Create(ref oDs, ref sMsg), ref sMsg);
            DataSet oRead = null;
            // Reads by the id that Create left in oDs; passing 0 instead would list every part
            // type.
            oPartType.GetPartTypeDetails(Convert.ToInt32(oDs.Tables[0].Rows[0]["PART_TYPE_ID"]), ref oRead, ref sMsg);
            Show(oRead, "PART_TYPE_ID", "PART_TYPE_CODE", "PART_TYPE_DESC", "IS_ASSEMBLY", "CREATED_BY");

            CShapeMaster oShape = new CShapeMaster();
            int iShapeId = 0;
            // The UOM is given by name with UOM_CODE empty; Create looks the name up in UOM_MSTR,
            // so the Kilogram row seeded above must exist or the UOM is refused.
            oDs = Row("SHAPE_ID", 0, "SHAPE_CODE", "PL" + sRun, "SHAPE_DESC", "Plate", "UOM", "Kilogram", "UOM_CODE", "", "FORMULA", "");
            // Adds the nine DIMENSION and CONSTANT column pairs that a shape row carries, with all
            // constants empty.
            for (int i = 1; i <= 9; i++)
            {
                oDs.Tables[0].Columns.Add("DIMENSION" + i);
                oDs.Tables[0].Columns.Add("CONSTANT" + i);
                // Only the first three dimensions get a name: i = 2 gives "LWT".Substring(1, 1) =
                // "W", and i = 4 to 9 give "".
                oDs.Tables[0].Rows[0]["DIMENSION" + i] = i <= 3 ? "LWT".Substring(i - 1, 1) : "";
                oDs.Tables[0].Rows[0]["CONSTANT" + i] = "";
            }
            // The new shape's id comes back through iShapeId, not through the DataSet.
            Print("CShapeMaster.Create", oShape.Create(ref oDs, ref iShapeId, ref sMsg), ref sMsg);
            oRead = null;
            oShape.GetShapeDetails(iShapeId, ref oRead, ref sMsg);
            Show(oRead, "SHAPE_ID", "SHAPE_CODE", "UOM", "DIMENSION1", "DIMENSION2", "DIMENSION3");
            string sFormula = "L*W*T*7.85";
            // The formula may use only the shape's dimension names, here L, W and T, so it is
            // checked against the detail row just read; the read must come first.
            Print("CShapeMaster.ValidateFormula " + sFormula, oShape.ValidateFormula(oRead, sFormula), ref sMsg);
            Print("CShapeMaster.AddFormula", oShape.AddFormula(iShapeId, ref sFormula, ref sMsg), ref sMsg);

            CSourceMaster oSource = new CSourceMaster();
            // Every address and contact column is present, empty where unused.
            oDs = Row("SOURCE_ID", 0, "SOURCE_CODE", "S" + sRun, "SOURCE_NAME", "Steel " + sRun, "ADDR1", "1 Mill Road", "ADDR2", "", "ADDR3", "",
                "CITY", "Leeds", "PHONE", "", "MOBILE", "", "FAX", "", "EMAIL", "");
            Print("CSourceMaster.CreateSourceEntry", oSource.CreateSourceEntry(ref oDs, ref sMsg), ref sMsg);
            // The id that CreateSourceEntry left in the row keys all the vendor calls below.
            int iSourceId = Convert.ToInt32(oDs.Tables[0].Rows[0]["SOURCE_ID"]);
            DataSet oCurrent = null;
            // The source's current vendor list is read first, because InsertToSource_Details takes
            // it together with the picked codes.
            oSource.GetApprovedVendors(1, iSourceId, ref oCurrent, ref sMsg);
            // One VENDOR_CODE column holding V1 and V2, the codes seeded at the start, so the
            // vendor list below can show their names.
            DataSet oPicks = Row("VENDOR_CODE", "V1");
            oPicks.Tables[0].Rows.Add("V2");
            Print("CSourceMaster.InsertToSource_Details", oSource.InsertToSource_Details(iSourceId, ref oCurrent, ref oPicks, ref sMsg), ref sMsg);
            oRead = null;
            oSource.FillVendorList(ref oRead, iSourceId, ref sMsg);
            Show(oRead, "VENDOR_CODE", "VENDOR_NAME");

            CSubItemMaster oSubItem = new CSubItemMaster();
            // Show prints this same DataSet after the call, so whatever values the call writes
            // back into the row are what appears.
            oDs = Row("SUB_ITEM_ID", 0, "SUB_ITEM_VAL", 1, "INTERNAL_SERIES_ID", 0, "EXTERNAL_SERIES_ID", "EXT-" + sRun);
            Print("CSubItemMaster.CreateSubItemSeries", oSubItem.CreateSubItemSeries(ref oDs, 1, ref sMsg), ref sMsg);
            Show(oDs, "SUB_ITEM_ID", "SUB_ITEM_VAL", "INTERNAL_SERIES_ID", "EXTERNAL_SERIES_ID");
        }

        /// <summary>A DataSet with one row, from column names and values in turn.</summary>
        private static DataSet Row(params object[] aoNamesAndValues)
        {
            DataSet oDs = new DataSet();
            DataTable oTable = oDs.Tables.Add();
            // Names sit at even positions, each followed by its value, and every column takes its
            // value's runtime type. A null value therefore throws at GetType, and an odd-length
            // list throws on the missing last value.
            for (int i = 0; i < aoNamesAndValues.Length; i += 2)
            {
                oTable.Columns.Add(aoNamesAndValues[i].ToString(), aoNamesAndValues[i + 1].GetType());
            }
            DataRow oRow = oTable.NewRow();
            for (int i = 0; i < aoNamesAndValues.Length; i += 2)
            {
                // i / 2 turns the pair position into the column index: the pair starting at i = 4
                // fills column 2.
                oRow[i / 2] = aoNamesAndValues[i + 1];
            }
            oTable.Rows.Add(oRow);
            return oDs;
        }

        /// <summary>Prints a call's return code and message, then clears the message for the next call.</summary>
        private static void Print(string sCall, CEnum.ReturnCodes eRet, ref string sMsg)
        {
            // Every code equal to SUCCESS, its aliases included, prints as SUCCESS; any other
            // value prints as FAILURE.
            Console.WriteLine(sCall + ": " + (eRet == CEnum.ReturnCodes.SUCCESS ? "SUCCESS" : "FAILURE") + " " + sMsg);
            sMsg = string.Empty;
        }

        /// <summary>
        /// Writes one indented line per row of the first table, as NAME=value for each named
        /// column; naming a column that the table lacks throws.
        /// </summary>
        private static void Show(DataSet oDs, params string[] saColumns)
        {
            foreach (DataRow oRow in oDs.Tables[0].Rows)
            {
                string sLine = "   ";
                foreach (string sColumn in saColumns)
                {
                    sLine += " " + sColumn + "=" + oRow[sColumn];
                }
                Console.WriteLine(sLine);
            }
        }
    }
}
