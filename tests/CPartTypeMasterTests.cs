using System;
using System.Data;
using WBizLogics;
using Xunit;

namespace WMstLogics.Tests
{
    public class CPartTypeMasterTests : CDbTest
    {
        private readonly CPartTypeMaster oPartType = new CPartTypeMaster();
        private string sMsg = string.Empty;

        private DataSet PartType(int iId, string sCode, string sDesc = "Plate", string sIsAssembly = "YES")
        {
            return Row(("PART_TYPE_ID", iId), ("PART_TYPE_CODE", sCode), ("PART_TYPE_DESC", sDesc), ("IS_ASSEMBLY", sIsAssembly));
        }

        [Fact]
        public void CreateStoresThePartTypeAndGetPartTypeDetailsReadsItBack()
        {
            DataSet oDs = PartType(0, "PT1");
            Assert.Equal(CEnum.ReturnCodes.RC_SUCCESS, oPartType.Create(ref oDs, ref sMsg));
            Assert.Equal("Part Type Created successfully.", sMsg);
            Assert.Equal(1, oDs.Tables[0].Rows[0]["PART_TYPE_ID"]);

            DataSet oRead = null;
            Assert.Equal(CEnum.ReturnCodes.RC_SUCCESS, oPartType.GetPartTypeDetails(ref oRead, ref sMsg));
            DataRow oRow = oRead.Tables[0].Rows[0];
            Assert.Equal("PT1", oRow["PART_TYPE_CODE"]);
            Assert.Equal("YES", oRow["IS_ASSEMBLY"]);
            Assert.Equal("tester", oRow["CREATED_BY"]);
            Assert.True(Math.Abs((DateTime.Now - (DateTime)oRow["CREATED_ON"]).TotalMinutes) < 5);
        }
    }
}
