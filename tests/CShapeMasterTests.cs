/*
 * Exercises the shape class and its conversion types against a database that CDbTest empties and
 * this constructor seeds with two units. Every shape is built with only the dimensions L and W,
 * and conversion rows reference a shape by SHAPE_ID. Ids start at 1 after the counter reset, so
 * the first shape is 1 and the second is 2. The tests cover create and edit refusals, saving,
 * validating and clearing a formula, delete blocked by a part, the two detail reads, and the full
 * conversion type cycle with its catalogue messages.
 */
using System.Collections.Generic;
using System.Data;
using WBizLogics;
using Xunit;

namespace WMstLogics.Tests
{
    public class CShapeMasterTests : CDbTest
    {
        private readonly CShapeMaster oShape = new CShapeMaster();
        private string sMsg = string.Empty;
        /// <summary>
        /// Receives each Create's new id by ref; CreateShape overwrites it every time.
        /// </summary>
        private int iShapeId = 0;

        public CShapeMasterTests()
        {
            // Runs after the CDbTest base constructor, so these units survive its TRUNCATE; Create
            // needs them to turn a UOM name into its code.
            Sql("INSERT INTO UOM_MSTR VALUES ('KG', 'Kilogram'), ('MM', 'Millimetre')");
        }

        /// <summary>A shape with the dimensions L and W.</summary>
        private static DataSet Shape(int iId, string sCode, string sUom = "Kilogram", string sFormula = "", string sDesc = "Bar")
        {
            // The ids and texts come first, then nine DIMENSION and CONSTANT pairs: i = 1 gives L,
            // i = 2 gives W and the rest stay empty. UOM_CODE is left empty for Create to fill
            // from the UOM name.
            List<(string, object)> aFields = new List<(string, object)> {
                ("SHAPE_ID", iId), ("SHAPE_CODE", sCode), ("SHAPE_DESC", sDesc), ("UOM", sUom), ("UOM_CODE", ""), ("FORMULA", sFormula) };
            for (int i = 1; i <= 9; i++)
            {
                aFields.Add(("DIMENSION" + i, i == 1 ? "L" : i == 2 ? "W" : ""));
                aFields.Add(("CONSTANT" + i, ""));
            }
            return Row(aFields.ToArray());
        }

        private void CreateShape(string sCode)
        {
            DataSet oDs = Shape(0, sCode);
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.Create(ref oDs, ref iShapeId, ref sMsg));
        }

        private static DataSet Conversion(int iConId, int iShapeId, string sType = "Weight", string sUom = "KG", string sFormula = "L*W*7.85")
        {
            // The defaults use the unit code KG and a formula over the shape's L and W.
            return Row(("CON_ID", iConId), ("CON_TYPE", sType), ("CON_UOM", sUom), ("CON_FORMULA", sFormula), ("SHAPE_ID", iShapeId));
        }

        [Fact]
        public void CreateStoresTheShapeWithItsUomCodeAndGivesTheNewId()
        {
            DataSet oDs = Shape(0, "RB");
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.Create(ref oDs, ref iShapeId, ref sMsg));
            // The first shape after the counter reset gets id 1, given back through the ref
            // argument.
            Assert.Equal(1, iShapeId);
            DataRow oRow = Query("SELECT * FROM SHAPE_MASTER").Rows[0];
            // The name Kilogram was stored together with its code KG from UOM_MSTR, and the
            // dimension pair W was kept in DIMENSION2.
            Assert.Equal(("RB", "KG", "W"), (oRow["SHAPE_CODE"], oRow["UOM_CODE"], oRow["DIMENSION2"]));
        }

        [Fact]
        public void CreateRefusesEmptyFieldsAnUnknownUomAndACodeThatExists()
        {
            CreateShape("RB");
            // Each case reaches a different check: a blank code, a blank description, an empty
            // UOM, a UOM name missing from UOM_MSTR, and the existing code RB. The messages are
            // compared exactly, odd spacing included.
            foreach ((DataSet oBad, string sExpected) in new[] {
                (Shape(0, " "), "Please enter Shape Code."),
                (Shape(0, "SQ", "Kilogram", "", ""), "Please enter Shape Description."),
                (Shape(0, "SQ", ""), "Please enter UOM."),
                (Shape(0, "SQ", "Tonne"), "Please enter a  valid UOM."),
                (Shape(0, "RB"), "Shape Code already exists .") })
            {
                // Copied because Create takes the DataSet by ref.
                DataSet oTry = oBad;
                Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.Create(ref oTry, ref iShapeId, ref sMsg));
                Assert.Equal(sExpected, sMsg);
            }
            Assert.Single(Query("SELECT * FROM SHAPE_MASTER").Rows);
        }

        [Fact]
        public void EditUpdatesTheShapeUnlessUsedFormulaSetOrCodeTaken()
        {
            CreateShape("RB");
            CreateShape("SQ");
            // Changing the UOM name to Millimetre also changes the stored code to MM.
            DataSet oEdit = Shape(2, "SQ", "Millimetre");
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.Edit(ref oEdit, ref sMsg));
            Assert.Equal("MM", Query("SELECT UOM_CODE FROM SHAPE_MASTER WHERE SHAPE_ID = 2").Rows[0][0]);

            oEdit = Shape(2, "RB");
            Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.Edit(ref oEdit, ref sMsg));
            // Edit's duplicate message ends in a period and a space, unlike Create's spaced
            // period; both are matched exactly.
            Assert.Equal("Shape Code already exists. ", sMsg);

            string sFormula = "L*W";
            // Once shape 2 has a saved formula, editing it is refused with the formula message.
            oShape.AddFormula(2, ref sFormula, ref sMsg);
            oEdit = Shape(2, "SQ", "Kilogram", "L*W*2");
            Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.Edit(ref oEdit, ref sMsg));
            Assert.Equal("You cannot edit Shape, Formula already created.  ", sMsg);

            // With a part referencing shape 2, the edit is refused with the part message.
            Sql("INSERT INTO PART_MASTER (PART_ID, SHAPE_ID) VALUES (10, 2)");
            oEdit = Shape(2, "SQ");
            Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.Edit(ref oEdit, ref sMsg));
            Assert.Equal("You cannot edit, Shape already used in Part.", sMsg);
        }

        [Fact]
        public void AddFormulaSavesAndDeleteFormulaClearsIt()
        {
            CreateShape("RB");
            string sFormula = "L*W";
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.AddFormula(1, ref sFormula, ref sMsg));
            Assert.Equal("L*W", Query("SELECT FORMULA FROM SHAPE_MASTER").Rows[0][0]);
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.DeleteFormula(1, ref sMsg));
            // DeleteFormula leaves an empty string, not NULL, in FORMULA, since a NULL would read
            // back as DBNull.
            Assert.Equal("", Query("SELECT FORMULA FROM SHAPE_MASTER").Rows[0][0]);
        }

        [Fact]
        public void ValidateFormulaTakesTheShapesDimensionsOnly()
        {
            CreateShape("RB");
            DataSet oDetails = null;
            // ValidateFormula takes the shape's detail row, so that row is read first.
            oShape.GetShapeDetails(1, ref oDetails, ref sMsg);
            // Parentheses, ^, / and decimals pass when the only names are the shape's L and W. H
            // is not one of its dimensions, and an unclosed parenthesis fails to parse.
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.ValidateFormula(oDetails, "(L + W) * 2 ^ 2 / 3.5"));
            Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.ValidateFormula(oDetails, "L*H"));
            Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.ValidateFormula(oDetails, "(L*W"));
        }

        [Fact]
        public void DeleteIsRefusedWhileAPartUsesTheShape()
        {
            CreateShape("RB");
            Sql("INSERT INTO PART_MASTER (PART_ID, SHAPE_ID) VALUES (10, 1)");
            Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.Delete(1, ref sMsg));
            Assert.Equal("You cannot Delete, Shape already used in Part.", sMsg);

            Sql("DELETE FROM PART_MASTER");
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.Delete(1, ref sMsg));
            Assert.Empty(Query("SELECT * FROM SHAPE_MASTER").Rows);
        }

        [Fact]
        public void GetShapeDetailsListsAllWithTheirUomOrOneWithEmptyDimensionValues()
        {
            CreateShape("RB");
            CreateShape("SQ");
            DataSet oAll = null, oOne = null;
            // The list read includes each shape's UOM name, here Kilogram.
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.GetShapeDetails(ref oAll, ref sMsg));
            Assert.Equal(2, oAll.Tables[0].Rows.Count);
            Assert.Equal("Kilogram", oAll.Tables[0].Rows[0]["UOM"]);

            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.GetShapeDetails(2, ref oOne, ref sMsg));
            Assert.Single(oOne.Tables[0].Rows);
            // The by-id read carries DIM_VALUE columns that come back empty; the ninth is checked
            // as "".
            Assert.Equal(("SQ", ""), (oOne.Tables[0].Rows[0]["SHAPE_CODE"], oOne.Tables[0].Rows[0]["DIM_VALUE_9"]));
        }

        [Fact]
        public void ConversionTypesAreCreatedUpdatedListedAndDeleted()
        {
            CreateShape("RB");
            // SHAPE_ID 1 is the shape just created; CON_ID 0 is replaced by the new id 1.
            DataSet oConv = Conversion(0, 1);
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.CreateConversionType(true, ref oConv, ref sMsg));
            Assert.Equal(1, oConv.Tables[0].Rows[0]["CON_ID"]);

            // The update passes false for the evaluated flag and an empty formula, yet the stored
            // formula stays L*W*7.85 while the type and UOM change.
            DataSet oUpdate = Conversion(1, 1, "Length", "MM", "");
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.UpdateConversionTypes(false, ref oUpdate, ref sMsg));
            DataSet oAll = null, oOfShape = null;
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.GetConversionTypes(ref oAll, ref sMsg));
            // Rows.Find throws without a primary key, so this also checks that the filled table
            // has one.
            DataRow oRow = oAll.Tables[0].Rows.Find(1);
            // INPUT_UOM stays KG although CON_UOM is now MM.
            Assert.Equal(("Length", "MM", "L*W*7.85", "KG"), (oRow["CON_TYPE"], oRow["CON_UOM"], oRow["CON_FORMULA"], oRow["INPUT_UOM"]));
            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.GetConversionTypes(1, ref oOfShape, ref sMsg));
            Assert.Single(oOfShape.Tables[0].Rows);

            Assert.Equal(CEnum.ReturnCodes.SUCCESS, oShape.DeleteConversionType(1, ref sMsg));
            Assert.Empty(Query("SELECT * FROM CONVERSION_TYPE_MASTER").Rows);
        }

        [Fact]
        public void ConversionTypeRefusalsSayTheCataloguesMessage()
        {
            CreateShape("RB");
            DataSet oEmpty = Conversion(0, 1);
            // Keeps the columns but no row, to reach the no-data refusal.
            oEmpty.Tables[0].Rows.Clear();
            // Each case breaks one rule: shape id 0, an empty type, an empty UOM, false for the
            // evaluated flag, and no row. Each expected message is the catalogue text for its
            // code.
            foreach ((DataSet oBad, bool bEvaluated, string sExpected) in new[] {
                (Conversion(0, 0), true, "Please select a Shape."),
                (Conversion(0, 1, ""), true, "Please enter Conversion Type."),
                (Conversion(0, 1, "Weight", ""), true, "Please enter Conversion UOM."),
                (Conversion(0, 1), false, "Please evaluate the Formula before saving."),
                (oEmpty, true, "No data to save.") })
            {
                DataSet oTry = oBad;
                Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.CreateConversionType(bEvaluated, ref oTry, ref sMsg));
                Assert.Equal(sExpected, sMsg);
            }
            // Updating with CON_ID 0 counts as having nothing to save.
            DataSet oNoId = Conversion(0, 1);
            Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.UpdateConversionTypes(true, ref oNoId, ref sMsg));
            Assert.Equal("No data to save.", sMsg);

            // With SYS_COUNTERS empty, the counter UPDATE returns no value, GetNextID fails on the
            // empty text, and the create fails with the id message and stores no row.
            Sql("DELETE FROM SYS_COUNTERS");
            Assert.Equal(CEnum.ReturnCodes.FAILED, oShape.CreateConversionType(true, ref oNoId, ref sMsg));
            Assert.Equal("Failed to generate the Conversion Type ID.", sMsg);
            Assert.Empty(Query("SELECT * FROM CONVERSION_TYPE_MASTER").Rows);
        }
    }
}
