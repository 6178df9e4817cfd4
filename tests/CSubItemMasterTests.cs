/*
 * Checks CSubItemMaster's series rows in SUB_ITEM_SERIES_MASTER: creating assigns SUB_ITEM_ID and
 * a per-value INTERNAL_SERIES_ID, updating changes the external id, and deleting removes the row,
 * each confirmed by return code and a Query on the table.
 */
using System.Data;
using WBizLogics;
using Xunit;

namespace WMstLogics.Tests
{
    public class CSubItemMasterTests : CDbTest
    {
        private readonly CSubItemMaster oSubItem = new CSubItemMaster();
        private string sMsg = string.Empty;

        /// <summary>
        /// Fails the test unless SUCCESS comes back, and returns the DataSet so callers can read
        /// the ids written into its row.
        /// </summary>
        private DataSet Create(int iSubItemVal, string sExternalId)
        {
            DataSet oDs = Row(("SUB_ITEM_ID", 0), ("SUB_ITEM_VAL", iSubItemVal), ("INTERNAL_SERIES_ID", 0), ("EXTERNAL_SERIES_ID", sExternalId));
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oSubItem.CreateSubItemSeries(ref oDs, iSubItemVal, ref sMsg));
            return oDs;
        }

        [Fact]
        public void CreateSubItemSeriesNumbersTheSeriesPerValue()
        {
            DataSet oFirst = Create(5, "EXT-1");
            Assert.Equal("Sub item Series created successfully.", sMsg);
            Assert.Equal((1, 1), (oFirst.Tables[0].Rows[0]["SUB_ITEM_ID"], oFirst.Tables[0].Rows[0]["INTERNAL_SERIES_ID"]));
            Assert.Equal("EXT-1", Query("SELECT EXTERNAL_SERIES_ID FROM SUB_ITEM_SERIES_MASTER WHERE SUB_ITEM_ID = 1").Rows[0][0]);

            // With internal id 5 already stored for value 5, the next series for value 5 gets 6,
            // while SUB_ITEM_ID only goes from 1 to 2 despite the inserted row's 90.
            Sql("INSERT INTO SUB_ITEM_SERIES_MASTER VALUES (90, 5, 5, 'EXT-5')");
            DataSet oNext = Create(5, "EXT-6");
            Assert.Equal((2, 6), (oNext.Tables[0].Rows[0]["SUB_ITEM_ID"], oNext.Tables[0].Rows[0]["INTERNAL_SERIES_ID"]));
            // A different value starts its own internal count at 1, while SUB_ITEM_ID goes on to
            // 3.
            DataSet oOther = Create(9, "EXT-9");
            Assert.Equal((3, 1), (oOther.Tables[0].Rows[0]["SUB_ITEM_ID"], oOther.Tables[0].Rows[0]["INTERNAL_SERIES_ID"]));
        }

        [Fact]
        public void UpdateSubItemSeriesChangesTheExternalSeriesId()
        {
            DataSet oDs = Create(5, "EXT-1");
            // The apostrophe checks that the value is stored unchanged.
            oDs.Tables[0].Rows[0]["EXTERNAL_SERIES_ID"] = "EXT-'2";
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oSubItem.UpdateSubItemSeries(ref oDs, ref sMsg));
            Assert.Equal("EXT-'2", Query("SELECT EXTERNAL_SERIES_ID FROM SUB_ITEM_SERIES_MASTER").Rows[0][0]);
        }

        [Fact]
        public void DeleteSubItemSeriesRemovesTheSeries()
        {
            Create(5, "EXT-1");
            // 1 is the SUB_ITEM_ID the only created series received.
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oSubItem.DeleteSubItemSeries(1, ref sMsg));
            Assert.Empty(Query("SELECT * FROM SUB_ITEM_SERIES_MASTER").Rows);
        }
    }
}
