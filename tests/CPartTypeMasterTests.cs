/*
 * Exercises the part type class against the emptied database. It checks create with read-back,
 * refusal of empty or duplicate codes, edit with its duplicate check, delete blocked by a
 * referencing part, and reading one or all. Ids are predictable because CDbTest resets the
 * counters to 1: the first part type created gets 1 and the second gets 2. The class's own return
 * names are compared; RC_SUCCESS equals SUCCESS and RC_ERR_GENERAL equals FAILURE.
 */
using System;
using System.Data;
using WBizLogics;
using Xunit;

namespace WMstLogics.Tests
{
    public class CPartTypeMasterTests : CDbTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these fields and the CDbTest reset are
        /// fresh each time; sMsg is reused across the calls within one test.
        /// </summary>
        private readonly CPartTypeMaster oPartType = new CPartTypeMaster();
        private string sMsg = string.Empty;

        /// <summary>
        /// IS_ASSEMBLY goes in as the text YES or NO; the reads below show how it comes back in
        /// each form.
        /// </summary>
        private static DataSet PartType(int iId, string sCode, string sDesc = "Plate", string sIsAssembly = "YES")
        {
            return Row(("PART_TYPE_ID", iId), ("PART_TYPE_CODE", sCode), ("PART_TYPE_DESC", sDesc), ("IS_ASSEMBLY", sIsAssembly));
        }

        [Fact]
        public void CreateStoresThePartTypeAndGetPartTypeDetailsReadsItBack()
        {
            DataSet oDs = PartType(0, "PT1");
            Assert.Equal(CEnum.ReturnCodes.RC_SUCCESS, oPartType.Create(ref oDs, ref sMsg));
            Assert.Equal("Part Type Created successfully.", sMsg);
            // Create writes the new id back into the caller's row.
            Assert.Equal(1, oDs.Tables[0].Rows[0]["PART_TYPE_ID"]);

            DataSet oRead = null;
            Assert.Equal(CEnum.ReturnCodes.RC_SUCCESS, oPartType.GetPartTypeDetails(ref oRead, ref sMsg));
            DataRow oRow = oRead.Tables[0].Rows[0];
            Assert.Equal("PT1", oRow["PART_TYPE_CODE"]);
            // The list read with no id gives IS_ASSEMBLY as the YES text, while the by-id read and
            // the raw table give 0 for NO.
            Assert.Equal("YES", oRow["IS_ASSEMBLY"]);
            Assert.Equal("tester", oRow["CREATED_BY"]);
            // CREATED_ON is stamped at save time, so only its closeness to now is checked.
            Assert.True(Math.Abs((DateTime.Now - (DateTime)oRow["CREATED_ON"]).TotalMinutes) < 5);
        }

        [Fact]
        public void CreateRefusesAnEmptyCodeAnEmptyDescriptionAndACodeThatExists()
        {
            DataSet oDs = PartType(0, "PT1");
            oPartType.Create(ref oDs, ref sMsg);

            // Each bad row is tried against the PT1 already stored; a code or description made
            // only of spaces counts as empty.
            foreach ((DataSet oBad, string sExpected) in new[] {
                (PartType(0, " "), "Please enter Part Type Code."),
                (PartType(0, "PT2", " "), "Please enter Part Type Description."),
                (PartType(0, "PT1"), "Part Type Code already exists. ") })
            {
                // Create takes the DataSet by ref, and a foreach variable cannot be passed by ref,
                // so it is copied first.
                DataSet oTry = oBad;
                Assert.Equal(CEnum.ReturnCodes.RC_ERR_GENERAL, oPartType.Create(ref oTry, ref sMsg));
                Assert.Equal(sExpected, sMsg);
            }
            // None of the refused rows was stored.
            Assert.Single(Query("SELECT * FROM PART_TYPE_MASTER").Rows);
        }

        [Fact]
        public void EditUpdatesThePartTypeButRefusesACodeThatAnotherHas()
        {
            DataSet oFirst = PartType(0, "PT1");
            DataSet oSecond = PartType(0, "PT2");
            oPartType.Create(ref oFirst, ref sMsg);
            oPartType.Create(ref oSecond, ref sMsg);

            // Id 2 is the second part type; keeping its own code PT2 is allowed, so the duplicate
            // check skips the row being edited.
            DataSet oEdit = PartType(2, "PT2", "Sheet", "NO");
            Assert.Equal(CEnum.ReturnCodes.RC_SUCCESS, oPartType.Edit(ref oEdit, ref sMsg));
            DataRow oRow = Query("SELECT * FROM PART_TYPE_MASTER WHERE PART_TYPE_ID = 2").Rows[0];
            Assert.Equal("Sheet", oRow["PART_TYPE_DESC"]);
            // NO is stored as 0.
            Assert.Equal(0, oRow["IS_ASSEMBLY"]);
            Assert.Equal("tester", oRow["LAST_EDITED_BY"]);

            oEdit = PartType(2, "PT1");
            Assert.Equal(CEnum.ReturnCodes.RC_ERR_GENERAL, oPartType.Edit(ref oEdit, ref sMsg));
            Assert.Equal("Part Type Code already exists. ", sMsg);
        }

        [Fact]
        public void DeleteIsRefusedWhileAPartUsesThePartType()
        {
            DataSet oDs = PartType(0, "PT1");
            oPartType.Create(ref oDs, ref sMsg);
            // A part referencing part type 1 blocks the delete; once that part is removed, the
            // same delete succeeds.
            Sql("INSERT INTO PART_MASTER (PART_ID, PART_TYPE_ID) VALUES (10, 1)");

            Assert.Equal(CEnum.ReturnCodes.RC_ERR_GENERAL, oPartType.Delete(1, ref sMsg));
            Assert.Equal("You cannot Delete,Part Type already  used in Part.", sMsg);

            Sql("DELETE FROM PART_MASTER");
            Assert.Equal(CEnum.ReturnCodes.RC_SUCCESS, oPartType.Delete(1, ref sMsg));
            Assert.Empty(Query("SELECT * FROM PART_TYPE_MASTER").Rows);
        }

        [Fact]
        public void GetPartTypeDetailsByIdGivesOneAndZeroGivesAll()
        {
            DataSet oFirst = PartType(0, "PT1");
            DataSet oSecond = PartType(0, "PT2", "Sheet", "NO");
            oPartType.Create(ref oFirst, ref sMsg);
            oPartType.Create(ref oSecond, ref sMsg);

            DataSet oOne = null;
            Assert.Equal(CEnum.ReturnCodes.RC_SUCCESS, oPartType.GetPartTypeDetails(2, ref oOne, ref sMsg));
            Assert.Single(oOne.Tables[0].Rows);
            Assert.Equal("PT2", oOne.Tables[0].Rows[0]["PART_TYPE_CODE"]);
            // The by-id read gives IS_ASSEMBLY as stored, 0 for NO.
            Assert.Equal(0, oOne.Tables[0].Rows[0]["IS_ASSEMBLY"]);

            DataSet oAll = null;
            oPartType.GetPartTypeDetails(0, ref oAll, ref sMsg);
            Assert.Equal(2, oAll.Tables[0].Rows.Count);
        }
    }
}
