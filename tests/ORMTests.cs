/*
 * Checks the conversions between hand-built one-row DataTables and models. DataSetToIList matches
 * column names exactly. DtToList matches them in any case and skips empty strings. ToDataTable
 * makes a column of each property. Each single model asserted on isolates one mapping rule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UtilityDiagnosticTool.Common.Model;
using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    public class ORMTests
    {
        [Fact]
        public void DataSetToIListMatchesNamesExactlyAndTakesDBNullAsDefault()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("printerSN", typeof(string));
            dt.Columns.Add("dpi", typeof(int));
            dt.Columns.Add("PRINTERNAME", typeof(string));
            dt.Columns.Add("bBluetooth", typeof(string));
            // The DBNull in bBluetooth must leave that property at its default of null.
            dt.Rows.Add("Q233", 203, "T300", DBNull.Value);

            List<PrinterInfoModel> list = ORM.DataSetToIList<PrinterInfoModel>(dt);

            PrinterInfoModel model = Assert.Single(list);
            Assert.Equal("Q233", model.printerSN);
            Assert.Equal(203, model.dpi);
            // PRINTERNAME differs from printerName only in case, so an exact match leaves it
            // unset.
            Assert.Null(model.printerName);
            Assert.Null(model.bBluetooth);
            // A null table gives null, not an empty list.
            Assert.Null(ORM.DataSetToIList<PrinterInfoModel>(null));
        }

        [Fact]
        public void DtToListMatchesNamesInAnyCaseAndSkipsEmptyValues()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("unphenomenonac_no", typeof(string));
            dt.Columns.Add("unphenomenonac", typeof(string));
            // The empty string in the last column must be skipped, so the property stays null.
            dt.Rows.Add(7, "004", "");

            UnphenomenonacModel model = Assert.Single(ORM.DtToList<UnphenomenonacModel>(dt));

            // ID matches id despite the case, and the int 7 is stored as the string "7".
            Assert.Equal("7", model.id);
            Assert.Equal("004", model.unphenomenonac_no);
            Assert.Null(model.unphenomenonac);

            // A column that matches a non-string property is converted to the property's type.
            DataTable printers = new DataTable();
            printers.Columns.Add("DPI", typeof(int));
            printers.Rows.Add(300);
            Assert.Equal(300, Assert.Single(ORM.DtToList<PrinterInfoModel>(printers)).dpi);
        }

        [Fact]
        public void ToDataTableMakesAColumnOfEachProperty()
        {
            DataTable dt = ORM.ToDataTable(new List<UnphenomenonacModel> { new UnphenomenonacModel { id = "1", unphenomenonac_no = "004", unphenomenonac = "外观" } });

            // The columns are expected in the order id, unphenomenonac_no, unphenomenonac, each
            // named after its property.
            Assert.Equal(new[] { "id", "unphenomenonac_no", "unphenomenonac" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName, dt.Columns[2].ColumnName });
            Assert.Equal(new object[] { "1", "004", "外观" }, dt.Rows[0].ItemArray);

            // A nullable property gets a column of its underlying type, and null becomes DBNull.
            DataTable nullables = ORM.ToDataTable(new List<NullableModel> { new NullableModel { qty = 3 } });
            Assert.Equal(new[] { typeof(int), typeof(DateTime) }, new[] { nullables.Columns[0].DataType, nullables.Columns[1].DataType });
            // qty holds 3 in an int column, while date was never set, so its null is stored as
            // DBNull.
            Assert.Equal(new object[] { 3, DBNull.Value }, nullables.Rows[0].ItemArray);
        }

        /// <summary>
        /// One nullable property has a value and one is left null, so both sides of the nullable
        /// handling are covered.
        /// </summary>
        private class NullableModel
        {
            public int? qty { get; set; }
            public DateTime? date { get; set; }
        }
    }
}
