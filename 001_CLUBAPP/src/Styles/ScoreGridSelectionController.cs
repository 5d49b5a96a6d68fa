using CLUBAPP.Models;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;

namespace CLUBAPP.Styles
{
    /// <summary>
    /// Grid selection controller that colours a selected row by that player's tee marker.
    /// </summary>
    public class ScoreGridSelectionController : GridSelectionController
    {
        public Color[] SelectionColors { get; set; }
        public ScoreGridSelectionController(SfDataGrid datagrid) : base(datagrid)
        {
        }
        /// <summary>
        /// Records of another type, and unrecognised marker names, fall back to white. A null
        /// TEEMARKER throws at ToUpper.
        /// </summary>
        public override Color GetSelectionColor(int rowIndex, object rowData)
        {
            var record = rowData as TeeTimeScoreDtl;
            if (record == null)
                return Color.White;
            switch (record.TEEMARKER.ToUpper())
            {
                case "BLACK":
                    return Color.Black;
                case "RED":
                    return Color.Red;
                case "WHITE":
                    return Color.White;
                case "YELLOW":
                    return Color.Yellow;
                case "BLUE":
                    return Color.Blue;
                case "SILVER":
                    return Color.Silver;
                // Gold has no matching colour here and is shown as yellow, the same as the yellow
                // tee.
                case "GOLD":
                    return Color.Yellow;
            }
            return Color.White;
        }
    }
}
