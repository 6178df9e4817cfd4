/*
 * Checks the gateway against a live database that CDbTest empties before each test. It covers
 * counting, single-field reads, counter ids and the server date, and that a failing query returns
 * FAILURE with the server's message. It also checks that ExecuteSQL keeps none of the statements
 * when one of them fails, and that GetData merges into the caller's table. Finally, it checks that
 * errors caught by the part type and source classes are appended to the log file.
 */
using System;
using System.Data;
using System.IO;
using WBizLogics;
using Xunit;

namespace WMstLogics.Tests
{
    public class CAccessGatewayTests : CDbTest
    {
        private string sErr = string.Empty;

        [Fact]
        public void CountsFieldsCountersAndTheServersDate()
        {
            Sql("INSERT INTO UOM_MSTR VALUES ('KG', 'Kilogram'), ('MM', 'Millimetre')");
            int iCount = 0;
            // The where clause excludes KG, so only the MM row is counted.
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, CAccessGateway.GetCount("UOM_MSTR", "UOM_CODE <> 'KG'", ref iCount, ref sErr));
            Assert.Equal(1, iCount);

            string sValue = "x";
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, CAccessGateway.GetFieldValue("UOM", "UOM_MSTR", "UOM_CODE = 'KG'", ref sValue, ref sErr));
            Assert.Equal("Kilogram", sValue);
            // This where clause matches no row, so sValue is set to "", overwriting the Kilogram
            // from the previous read.
            CAccessGateway.GetFieldValue("UOM", "UOM_MSTR", "UOM_CODE = 'O''Brien'", ref sValue, ref sErr);
            Assert.Equal("", sValue);

            // CDbTest sets the counters to 1, and GetNextID returns the value from before the
            // increment, so two calls give 1 and then 2.
            int iFirst = 0, iSecond = 0;
            CAccessGateway.GetNextID("NEXT_SHAPE_ID", "SYS_COUNTERS", ref iFirst, ref sErr);
            CAccessGateway.GetNextID("NEXT_SHAPE_ID", "SYS_COUNTERS", ref iSecond, ref sErr);
            Assert.Equal((1, 2), (iFirst, iSecond));

            string sDate = string.Empty;
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, CAccessGateway.GetDate(ref sDate, ref sErr));
            // The server returns the date as text; a five-minute window absorbs any gap between
            // this machine's clock and the server's.
            Assert.True(Math.Abs((DateTime.Now - Convert.ToDateTime(sDate)).TotalMinutes) < 5);
        }

        [Fact]
        public void AQueryThatFailsComesBackAsFailureWithItsMessage()
        {
            string sValue = string.Empty;
            Assert.Equal(CEnum.ReturnCodes.FAILURE, CAccessGateway.GetFieldValue("NO_SUCH_COLUMN", "UOM_MSTR", "1 = 1", ref sValue, ref sErr));
            // PostgreSQL folds unquoted names to lower case, so the error names the column in
            // lower case.
            Assert.Contains("no_such_column", sErr);
        }

        [Fact]
        public void ExecuteSQLRunsAllStatementsOrNone()
        {
            string[] saKeys = null;
            Assert.Equal(CEnum.ReturnCodes.FAILURE, CAccessGateway.ExecuteSQL(new[] {
                "INSERT INTO UOM_MSTR VALUES ('KG', 'Kilogram')", "INSERT INTO NO_SUCH_TABLE VALUES (1)" }, ref saKeys, ref sErr));
            Assert.Contains("no_such_table", sErr);
            // The first INSERT ran before the second one failed, but no row remains because the
            // transaction was never committed.
            Assert.Empty(Query("SELECT * FROM UOM_MSTR").Rows);
        }

        [Fact]
        public void GetDataFillsTheCallersDataSetAndKeepsItsColumns()
        {
            Sql("INSERT INTO VENDOR_HDR_MST VALUES ('V1', 'Vendor One')");
            DataSet oDs = new DataSet();
            DataTable oTable = oDs.Tables.Add("vendors");
            oTable.Columns.Add("VENDOR_CODE");
            oTable.Columns.Add("PRIORITY", typeof(int));
            oTable.Rows.Add("V0", 4);

            // The "*" entry targets the caller's existing table, "vendors", instead of adding one
            // named "Table".
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, CAccessGateway.GetData(new[] { "*,SELECT * FROM VENDOR_HDR_MST" }, ref oDs, ref sErr));
            Assert.Single(oDs.Tables);
            // The table has no primary key, so LoadDataRow appends the vendor as a second row and
            // leaves the caller's V0 row first with its PRIORITY.
            Assert.Equal(2, oTable.Rows.Count);
            Assert.Equal("Vendor One", oTable.Rows[1]["VENDOR_NAME"]);
            Assert.Equal(4, oTable.Rows[0]["PRIORITY"]);
        }

        [Fact]
        public void CaughtErrorsOfPartTypesAndSourcesReachTheLog()
        {
            string sLog = Path.Combine(AppContext.BaseDirectory, "WMstLogics.log");
            // Only text appended after this offset is read later, so entries left in the log by
            // earlier runs cannot satisfy the checks.
            long lStart = File.Exists(sLog) ? new FileInfo(sLog).Length : 0;

            // The test relies on this existing id 1 row to make the Create below fail; the message
            // must begin with the catalogue's part type failure text.
            Sql("INSERT INTO PART_TYPE_MASTER (PART_TYPE_ID, PART_TYPE_CODE) VALUES (1, 'OLD')");
            DataSet oPartType = Row(("PART_TYPE_ID", 0), ("PART_TYPE_CODE", "PT1"), ("PART_TYPE_DESC", "Plate"), ("IS_ASSEMBLY", "NO"));
            string sPartTypeMsg = string.Empty;
            new CPartTypeMaster().Create(ref oPartType, ref sPartTypeMsg);
            Assert.StartsWith("Failed to create Part Type. ", sPartTypeMsg);

            DataSet oSource = Row(("SOURCE_ID", 0), ("SOURCE_CODE", "S1"), ("SOURCE_NAME", "Steel"));
            string sSourceErr = string.Empty;
            // Whatever message CreateSourceEntry returns must appear in a log entry.
            new CSourceMaster().CreateSourceEntry(ref oSource, ref sSourceErr);

            string sAdded;
            using (FileStream oStream = new FileStream(sLog, FileMode.Open, FileAccess.Read))
            {
                oStream.Seek(lStart, SeekOrigin.Begin);
                sAdded = new StreamReader(oStream).ReadToEnd();
            }
            // Entries are written as time | module | class | message, so each substring ties the
            // module, the class name and the returned message together.
            Assert.Contains("WMstLogics | CPartTypeMaster | " + sPartTypeMsg, sAdded);
            Assert.Contains("WMstLogics | CSourceMaster | " + sSourceErr, sAdded);
        }
    }
}
