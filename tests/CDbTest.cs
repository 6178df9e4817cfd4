using System.Data;
using WBizLogics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WMstLogics.Tests
{
    /// <summary>
    /// Base of the tests: empties the tables and sets the counters back to 1 before each test,
    /// so that no test depends on another's order.
    /// </summary>
    public abstract class CDbTest
    {
        protected CDbTest()
        {
            CAccessGateway.msLoginName = "tester";
            Sql("TRUNCATE PART_TYPE_MASTER, PART_MASTER, UOM_MSTR, SHAPE_MASTER, CONVERSION_TYPE_MASTER, SOURCE_MASTER, SOURCE_DETAILS, VENDOR_HDR_MST, PART_SOURCE_VENDOR_DETAILS, BOM_SOURCE_VENDOR_DETAILS, SUB_ITEM_SERIES_MASTER",
                "DELETE FROM SYS_COUNTERS", "INSERT INTO SYS_COUNTERS VALUES (1, 1, 1, 1, 1)");
        }

        protected static void Sql(params string[] saStatements)
        {
            string[] saKeys = null;
            string sErr = string.Empty;
            Assert.True(CAccessGateway.ExecuteSQL(saStatements, ref saKeys, ref sErr) == CEnum.ReturnCodes.SUCCESS, sErr);
        }

        protected static DataTable Query(string sQuery)
        {
            DataSet oDs = null;
            string sErr = string.Empty;
            Assert.True(CAccessGateway.GetData(new string[] { "*," + sQuery }, ref oDs, ref sErr) == CEnum.ReturnCodes.SUCCESS, sErr);
            return oDs.Tables[0];
        }

        /// <summary>
        /// A DataSet as a screen fills it: one table, one row, a column for each name and value.
        /// </summary>
        protected static DataSet Row(params (string sName, object oValue)[] aFields)
        {
            DataSet oDs = new DataSet();
            DataTable oTable = oDs.Tables.Add();
            DataRow oRow = oTable.NewRow();
            foreach ((string sName, object oValue) in aFields)
            {
                oTable.Columns.Add(sName, oValue.GetType());
                oRow[sName] = oValue;
            }
            oTable.Rows.Add(oRow);
            return oDs;
        }
    }
}
