/*
 * Tints a selected score-grid row by its TeeTimeScoreDtl tee marker. The marker name is
 * upper-cased and matched against a fixed set of colour names, and white is returned for any other
 * row type or marker.
 */
using CLUBAPP.Models;
using Syncfusion.Maui.DataGrid;
using System;

namespace CLUBAPP.Styles
{
    public class ScoreGridSelectionController : DataGridRowSelectionController
    {
        public Color[] SelectionColors { get; set; }
        public ScoreGridSelectionController(SfDataGrid datagrid) : base(datagrid)
        {
        }
        public override Color GetSelectionColor(int rowIndex, object rowData)
        {
            // The as-cast yields null for null or for rows of another type, and those rows get
            // white.
            var record = rowData as TeeTimeScoreDtl;
            if (record == null)
                return Colors.White;
            switch (record.TEEMARKER.ToUpper())
            {
                case "BLACK":
                    return Colors.Black;
                case "RED":
                    return Colors.Red;
                case "WHITE":
                    return Colors.White;
                case "YELLOW":
                    return Colors.Yellow;
                case "BLUE":
                    return Colors.Blue;
                case "SILVER":
                    return Colors.Silver;
                // GOLD has no colour of its own here and shares yellow with YELLOW.
                case "GOLD":
                    return Colors.Yellow;
            }
            return Colors.White;
        }
    }
}
