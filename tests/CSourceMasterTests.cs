/*
 * Exercises CSourceMaster against the database reached through CDbTest's Row, Sql and Query
 * helpers: sources are created, listed, updated and removed, vendors are linked to a source or a
 * part, and part vendor lists are built and saved. Each test sets up its own rows with
 * CreateSource, Vendors or raw Sql. It then checks the return code or message and the rows left
 * behind. The raw inserts hard-code source 1, so they rely on the first created source getting
 * SOURCE_ID 1, which the first test asserts.
 */
using System.Data;
using System.Linq;
using WBizLogics;
using Xunit;

namespace WMstLogics.Tests
{
    public class CSourceMasterTests : CDbTest
    {
        /// <summary>
        /// Shared by every call within one test, which AResultLeftByAnEarlierCallIsNotReturnedAgain
        /// relies on; xUnit builds a new class instance per test, so nothing carries over between
        /// tests.
        /// </summary>
        private readonly CSourceMaster oSource = new CSourceMaster();
        /// <summary>
        /// Holds the error text of the latest call that set it, so assertions read it right after
        /// the call they check.
        /// </summary>
        private string sErr = string.Empty;

        /// <summary>
        /// Builds a one-row source DataSet with a fixed Leeds address and empty optional fields;
        /// callers pass 0 as iId for a new source and the real id for an update.
        /// </summary>
        private static DataSet Source(int iId, string sCode, string sName)
        {
            return Row(("SOURCE_ID", iId), ("SOURCE_CODE", sCode), ("SOURCE_NAME", sName), ("ADDR1", "1 Mill Road"), ("ADDR2", ""), ("ADDR3", ""),
                ("CITY", "Leeds"), ("PHONE", ""), ("MOBILE", ""), ("FAX", ""), ("EMAIL", ""));
        }

        /// <summary>
        /// Fails the test at once if creation is refused, so later steps can assume the source
        /// exists; in a fresh database the first call yields SOURCE_ID 1 and the second 2.
        /// </summary>
        private void CreateSource(string sCode, string sName)
        {
            DataSet oDs = Source(0, sCode, sName);
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.CreateSourceEntry(ref oDs, ref sErr));
        }

        private static string Codes(DataTable oTable)
        {
            // Codes are sorted before joining so the result does not depend on row order, e.g.
            // rows V2 then V1 give "V1,V2".
            return string.Join(",", oTable.Rows.Cast<DataRow>().Select(r => r["VENDOR_CODE"].ToString()).OrderBy(s => s));
        }

        /// <summary>Vendors V1..V3; source 1 has V1 and V2; part 10 of source 1 has V3.</summary>
        private void Vendors()
        {
            // Runs first so the source gets SOURCE_ID 1, the id every insert below refers to.
            CreateSource("S1", "Steel");
            Sql("INSERT INTO VENDOR_HDR_MST VALUES ('V1', 'Vendor One'), ('V2', 'Vendor Two'), ('V3', 'Vendor Three')",
                "INSERT INTO SOURCE_DETAILS VALUES (1, 'V1'), (1, 'V2')",
                "INSERT INTO PART_MASTER (PART_ID, SOURCE_ID) VALUES (10, 1)",
                "INSERT INTO PART_SOURCE_VENDOR_DETAILS VALUES (10, 1, 'V3', 'main', 1)");
        }

        [Fact]
        public void CreateSourceEntryStoresTheSourceAndGetSourceDetailsListsIt()
        {
            DataSet oDs = Source(0, "S1", "Steel");
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.CreateSourceEntry(ref oDs, ref sErr));
            // The generated id comes back in the row of the DataSet passed by ref.
            Assert.Equal(1, oDs.Tables[0].Rows[0]["SOURCE_ID"]);

            DataSet oList = null;
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.GetSourceDetails(ref oList, ref sErr));
            Assert.Equal("Steel", oList.Tables[0].Rows[0]["SOURCE_NAME"]);
            Assert.Equal("Leeds", oList.Tables[0].Rows[0]["CITY"]);
        }

        [Fact]
        public void CreateSourceEntryRefusesEmptyFieldsAndACodeOrNameThatExists()
        {
            CreateSource("S1", "Steel");
            // Each bad input must fail with its own exact message, trailing space included; the
            // last two reuse the existing source's code S1 or name Steel.
            foreach ((DataSet oBad, string sExpected) in new[] {
                (Source(0, "", "Iron"), "Please Enter Source Code"),
                (Source(0, "S2", ""), "Please Enter Source Description"),
                (Source(0, "S1", "Iron"), "Source Code already exists "),
                (Source(0, "S2", "Steel"), "Source name already exists ") })
            {
                DataSet oTry = oBad;
                Assert.Equal(CEnum.ReturnCodes.E_UNSUCCESSFUL, oSource.CreateSourceEntry(ref oTry, ref sErr));
                Assert.Equal(sExpected, sErr);
            }
            // None of the refused attempts may have written a row, so only S1 remains.
            Assert.Single(Query("SELECT * FROM SOURCE_MASTER").Rows);
        }

        [Fact]
        public void AResultLeftByAnEarlierCallIsNotReturnedAgain()
        {
            CreateSource("S1", "Steel");
            DataSet oList = null;
            // Leaves a listing result inside oSource before the duplicate check runs on the same
            // instance.
            oSource.GetSourceDetails(ref oList, ref sErr);
            DataSet oDuplicate = Source(0, "S1", "Iron");
            Assert.Equal(CEnum.ReturnCodes.E_UNSUCCESSFUL, oSource.CreateSourceEntry(ref oDuplicate, ref sErr));
            Assert.Single(Query("SELECT * FROM SOURCE_MASTER WHERE SOURCE_CODE = 'S1'").Rows);

            DataSet oNoAddress = Source(0, "S2", "Iron");
            // Without the ADDR1 column the create must return a failure that names the column in
            // sErr instead of throwing.
            oNoAddress.Tables[0].Columns.Remove("ADDR1");
            Assert.Equal(CEnum.ReturnCodes.E_UNSUCCESSFUL, new CSourceMaster().CreateSourceEntry(ref oNoAddress, ref sErr));
            Assert.Contains("ADDR1", sErr);
        }

        [Fact]
        public void UpdateSourceEntryRefusesACodeOrNameThatAnotherSourceHas()
        {
            CreateSource("S1", "Steel");
            CreateSource("S2", "Iron");
            // Keeping its own code S2 is accepted, so the uniqueness check leaves out the row
            // being updated.
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.UpdateSourceEntry(Source(2, "S2", "Cast Iron"), ref sErr));
            Assert.Equal("Cast Iron", Query("SELECT SOURCE_NAME FROM SOURCE_MASTER WHERE SOURCE_ID = 2").Rows[0][0]);

            Assert.Equal(CEnum.ReturnCodes.E_UNSUCCESSFUL, oSource.UpdateSourceEntry(Source(2, "S1", "Cast Iron"), ref sErr));
            // The update message writes "code" in lower case, unlike CreateSourceEntry's.
            Assert.Equal("Source code already exists ", sErr);
            Assert.Equal(CEnum.ReturnCodes.E_UNSUCCESSFUL, oSource.UpdateSourceEntry(Source(2, "S2", "Steel"), ref sErr));
            Assert.Equal("Source name already exists ", sErr);

            DataSet oNoAddress = Source(2, "S2", "Iron");
            oNoAddress.Tables[0].Columns.Remove("ADDR1");
            Assert.Equal(CEnum.ReturnCodes.E_UNSUCCESSFUL, new CSourceMaster().UpdateSourceEntry(oNoAddress, ref sErr));
            Assert.Contains("ADDR1", sErr);
        }

        [Fact]
        public void RemoveSourceEntryIsRefusedWhileAPartUsesItElseRemovesItsVendorsToo()
        {
            Vendors();
            string sMsg = string.Empty;
            // Part 10 still uses source 1, so removal is refused and the reason arrives in sMsg,
            // not sErr.
            Assert.Equal(CEnum.ReturnCodes.E_UNSUCCESSFUL, oSource.RemoveSourceEntry(1, ref sErr, ref sMsg));
            Assert.Equal("Cannot Delete, Source already used in Part.", sMsg);

            // With no part left using the source, removal succeeds and also clears its
            // SOURCE_DETAILS vendor rows.
            Sql("DELETE FROM PART_MASTER");
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.RemoveSourceEntry(1, ref sErr, ref sMsg));
            Assert.Empty(Query("SELECT * FROM SOURCE_MASTER").Rows);
            Assert.Empty(Query("SELECT * FROM SOURCE_DETAILS").Rows);
        }

        [Fact]
        public void TheVendorsOfASourceAreListedAndDeleted()
        {
            Vendors();
            DataSet oAll = null, oList = null, oApproved = null;
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.FillAllVendorList(1, ref oAll, ref sErr));
            // Only the source's own links V1 and V2 appear; V3, tied to source 1 only through part
            // 10, does not.
            Assert.Equal("V1,V2", Codes(oAll.Tables[0]));
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.FillVendorList(ref oList, 1, ref sErr));
            Assert.Equal("Vendor Two", oList.Tables[0].Select("VENDOR_CODE = 'V2'")[0]["VENDOR_NAME"]);
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.GetApprovedVendors(1, 1, ref oApproved, ref sErr));
            // Rows.Find needs a primary key, so the approved-vendor table must come back keyed on
            // VENDOR_CODE.
            Assert.Equal("Vendor One", oApproved.Tables[0].Rows.Find("V1")["VENDOR_NAME"]);

            // Links V2 to a second source so the delete can be shown to match on both vendor and
            // source.
            Sql("INSERT INTO SOURCE_DETAILS VALUES (2, 'V2')");
            DataSet oDelete = new DataSet();
            oDelete.Tables.Add("vendor").Columns.Add("VENDOR_CODE");
            oDelete.Tables["vendor"].Columns.Add("SOURCE_ID", typeof(int));
            // Each row names one vendor link to remove.
            oDelete.Tables["vendor"].Rows.Add("V2", 1);
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, new CSourceMaster().DeleteVendor(ref oDelete, ref sErr));
            Assert.Equal("V1", Codes(Query("SELECT * FROM SOURCE_DETAILS WHERE SOURCE_ID = 1")));
            // Source 2's V2 link survives, so only the pair (V2, 1) was deleted.
            Assert.Equal("V2", Codes(Query("SELECT * FROM SOURCE_DETAILS WHERE SOURCE_ID = 2")));
        }

        [Fact]
        public void InsertToSourceDetailsAddsOnlyThePickedVendorsThatTheSourceLacks()
        {
            Vendors();
            DataSet oCurrent = null;
            // The current list holds V1 and V2, so of the picks V1 and V3 only V3 is missing from
            // the source.
            oSource.GetApprovedVendors(1, 1, ref oCurrent, ref sErr);
            DataSet oPicks = new DataSet();
            oPicks.Tables.Add().Columns.Add("VENDOR_CODE");
            oPicks.Tables[0].Rows.Add("V1");
            oPicks.Tables[0].Rows.Add("V3");
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.InsertToSource_Details(1, ref oCurrent, ref oPicks, ref sErr));
            // Three codes and no second V1 show that a pick the source already has is skipped.
            Assert.Equal("V1,V2,V3", Codes(Query("SELECT * FROM SOURCE_DETAILS WHERE SOURCE_ID = 1")));

            DataSet oNone = null;
            // A null current list means nothing is skipped, so both picks are added for source 2.
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.InsertToSource_Details(2, ref oNone, ref oPicks, ref sErr));
            Assert.Equal("V1,V3", Codes(Query("SELECT * FROM SOURCE_DETAILS WHERE SOURCE_ID = 2")));
        }

        [Fact]
        public void APartsVendorsAreListedNumberedAndSaved()
        {
            Vendors();
            // Item 7's rows are inserted with V2 before V1.
            Sql("INSERT INTO BOM_SOURCE_VENDOR_DETAILS VALUES (7, 2, 'V2', ''), (7, 1, 'V1', '')");
            DataSet oPart = null, oBoth = null, oItem = null;
            // The single-id call here lists part 10's vendors with their remarks.
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.FillVendorList(10, ref oPart, ref sErr));
            Assert.Equal("main", oPart.Tables[0].Rows[0]["VENDOR_REMARKS"]);
            // Merges source 1's V1 and V2 with part 10's V3.
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.FillVendorList(1, 10, ref oBoth, ref sErr));
            Assert.Equal("V1,V2,V3", Codes(oBoth.Tables[0]));
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.GetApprovedVendors(7, ref oItem, ref sErr));
            // V1 is expected first though inserted second, so the result is not in insertion
            // order.
            Assert.Equal("V1", oItem.Tables[0].Rows[0]["VENDOR_CODE"]);

            DataSet oVendors = new DataSet();
            DataTable oTable = oVendors.Tables.Add();
            oTable.Columns.Add("VENDOR_CODE");
            oTable.Columns.Add("VENDOR_NAME");
            oTable.Columns.Add("PRIORITY", typeof(int));
            oTable.Columns.Add("VENDOR_REMARKS");
            oTable.Columns.Add("SOURCE_ID", typeof(int));
            // Returns 1 rather than a ReturnCodes value; ADD fills the caller's table and numbers
            // the three vendors 1, 2 and 3 in PRIORITY.
            Assert.Equal(1, oSource.GetApprovedListofVendors(1, 10, CEnum.Action.ADD, ref oVendors, ref sErr));
            Assert.Equal("V1,V2,V3", Codes(oTable));
            Assert.Equal("1,2,3", string.Join(",", oTable.Rows.Cast<DataRow>().Select(r => (int)r["PRIORITY"]).OrderBy(i => i)));

            DataSet oNew = oVendors.Clone();
            // Source 2 has no vendors here, so NEW yields only part 10's V3, numbered from 1
            // again.
            Assert.Equal(1, oSource.GetApprovedListofVendors(2, 10, CEnum.Action.NEW, ref oNew, ref sErr));
            Assert.Equal("V3", Codes(oNew.Tables[0]));
            Assert.Equal(1, oNew.Tables[0].Rows[0]["PRIORITY"]);

            // Every row gets source 1 and empty remarks before saving.
            foreach (DataRow oRow in oTable.Rows)
            {
                oRow["SOURCE_ID"] = 1;
                oRow["VENDOR_REMARKS"] = "";
            }
            Assert.Equal(CEnum.ReturnCodes.E_SUCCESS, oSource.AssignVendorsToSource(10, oVendors, ref sErr));
            // After saving, part 10 has exactly V1, V2 and V3, with no second copy of the V3 row
            // it already had.
            Assert.Equal("V1,V2,V3", Codes(Query("SELECT * FROM PART_SOURCE_VENDOR_DETAILS WHERE PART_ID = 10")));

            // The part now has V1 as 1 and the source has it as 2: the vendor is listed once.
            DataSet oAgain = oVendors.Clone();
            Assert.Equal(1, oSource.GetApprovedListofVendors(1, 10, CEnum.Action.ADD, ref oAgain, ref sErr));
            Assert.Equal("V1,V2,V3", Codes(oAgain.Tables[0]));
        }
    }
}
