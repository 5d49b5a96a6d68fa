/*
 * Shows one booking's golf scorecard in an editable grid and lets the user recolor a player's row
 * by tee marker, reload the scores, submit them, or export them as a landscape PDF. The
 * constructor puts the booking and course ids on the view model, adds three toolbar items that
 * share one handler, and sets column headers by mapping name. OnAppearing asks for landscape
 * orientation and loads scores only when none are held, and OnDisappearing asks for the default
 * orientation again. Tapping the first column records the row's AUTOID in ColorRowId and opens the
 * color popup, and Set_TeeColor writes the picked marker back to that score and saves the list.
 * The TEEMARKER string decides both the grid row colors and the PDF player-name cell colors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CLUBAPP.ViewModels.Golf;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.DataGrid.Exporting;
using static CLUBAPP.Services.ReminderService;
using System.IO;
using CLUBAPP.Dependency;
using Syncfusion.Pdf.Grid;
using Syncfusion.Drawing;
using CLUBAPP.Models;
using CLUBAPP.Styles;
using CommunityToolkit.Mvvm.Messaging;

namespace CLUBAPP.Views.Golf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class TeeTimeScoreUpload : ContentPage
    {
        /// <summary>
        /// Backing field for ViewModel. Only a non-null cast result is kept in it.
        /// </summary>
        TeeTimeScoreUploadViewModel vm;
        /// <summary>
        /// Reads BindingContext lazily on first use. If it is not a TeeTimeScoreUploadViewModel
        /// yet, the cast gives null, nothing is cached, and the next read tries again.
        /// </summary>
        private TeeTimeScoreUploadViewModel ViewModel =>
            vm ?? (vm = BindingContext as TeeTimeScoreUploadViewModel);

        public TeeTimeScoreUpload(string bookingno, string courseid)
        {
            // Must run before anything else here: it creates dataGrid and ColorPopup, and
            // ViewModel is read on the next line, so the BindingContext has to be in place once
            // this returns.
            InitializeComponent();
            ViewModel.BookingNo = bookingno;
            ViewModel.CourseId = courseid;
            // All three toolbar items share OnToolBarItemClicked, which tells them apart only by
            // Text. Changing "Reset", "Pdf" or "Submit" here without changing the handler stops
            // that action from running.
            ToolbarItem resetItem = new ToolbarItem { Text= "Reset", IconImageSource =  ImageSource.FromFile("ic_reset.png"),Order = ToolbarItemOrder.Secondary, Priority = 0};
            this.ToolbarItems.Add(resetItem);
            resetItem .Clicked += OnToolBarItemClicked;
            
            ToolbarItem pdfItem = new ToolbarItem { Text = "Pdf", IconImageSource = ImageSource.FromFile("ic_pdf.png"), Order = ToolbarItemOrder.Secondary, Priority = 0 };
            this.ToolbarItems.Add(pdfItem);
            pdfItem.Clicked += OnToolBarItemClicked;
            ToolbarItem submitItem = new ToolbarItem { Text= "Submit", IconImageSource = ImageSource.FromFile("ic_submit.png"), Order = ToolbarItemOrder.Secondary, Priority = 0 };
            this.ToolbarItems.Add(submitItem);
            submitItem .Clicked += OnToolBarItemClicked;
            dataGrid.SelectionController = new ScoreGridSelectionController(dataGrid);
            // Starting any cell edit flags the scores as unsubmitted, as long as the view model
            // says they are editable.
            dataGrid.CurrentCellBeginEdit += DataGrid_CurrentCellBeginEdit;

            // The color popup's header and body are built in code from these factory methods
            // instead of from XAML templates.
            ColorPopup.HeaderTemplate = new DataTemplate(CreateColorPopupHeader);
            ColorPopup.ContentTemplate = new DataTemplate(CreateColorPopupContent);

            // Each column's header (its hole over the hole's par) is built by a template method of a piece.
            var headers = new Dictionary<string, DataTemplate>
            {
                ["PLAYERNAME"] = CreateGolferHeaderTemplate(),
                ["HOLE1"] = new DataTemplate(LoadHoleOneTemplate),
                ["HOLE3"] = CreateParThreeHeaderTemplate(),
                ["HOLE5"] = CreateHoleFiveHeaderTemplate(),
                ["HOLE6"] = new DataTemplate(CreateParSixTemplate),
                ["HOLE7"] = CreateHoleSevenHeaderTemplate(),
                ["HOLE8"] = CreateHole8HeaderTemplate(),
                ["HOLE9"] = CreateHole9HeaderTemplate(),
                ["OUT_VAL"] = CreateOutHeaderTemplate(),
                ["HOLE10"] = CreateHoleTenParTemplate(),
                ["HOLE11"] = new DataTemplate(LoadHole11ParTemplate),
                ["HOLE12"] = CreateHole12HeaderTemplate(),
                ["HOLE13"] = Hole13HeaderTemplate,
                ["HOLE14"] = CreateHole14HeaderTemplate(),
                ["HOLE15"] = new DataTemplate(LoadDataTemplate),
                ["HOLE16"] = CreateHole16HeaderTemplate(),
                ["HOLE17"] = CreateHole17Template(),
                ["HOLE18"] = CreateHole18HeaderTemplate(),
                ["IN_VAL"] = CreateInHeaderTemplate(),
                ["TOTAL"] = new DataTemplate(new TotalHeaderTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate),
            };
            // Only columns whose MappingName is a key of the dictionary get a custom header. For
            // example, HOLE2 and HOLE4 have no entry and keep the grid's default header.
            foreach (var column in dataGrid.Columns)
                if (headers.TryGetValue(column.MappingName, out var header))
                    column.HeaderTemplate = header;
        }

        void DataGrid_CurrentCellBeginEdit(object sender, DataGridCurrentCellBeginEditEventArgs args)
        {
            // When editing is off, starting an edit leaves IsNotSubmitted as it is.
            if (ViewModel.IsEditable)
            {
                ViewModel.IsNotSubmitted = true;
            }
        }

        void PdfExport_HeaderAndFooterExporting(object sender, DataGridPdfHeaderFooterEventArgs e)
        {
            string username = App.AccountDb.GetLoginUser().Username;
            PdfFont font = new PdfStandardFont(PdfFontFamily.Courier, 8, PdfFontStyle.Regular);
            float width = e.PdfPage.GetClientSize().Width;
            PdfPageTemplateElement topElement = new PdfPageTemplateElement(width, 15);
            string strInfo = username + "   Booking Date:" + ViewModel.BookingDate + "   Time:" + ViewModel.SlotTime;
            topElement.Graphics.DrawString(strInfo, font, PdfPens.Black, 2f, 0f);
            e.PdfDocumentTemplate.Top = topElement;

            PdfPageTemplateElement footerElement = new PdfPageTemplateElement(width, 15f);
            footerElement.Graphics.DrawString(username, font, PdfPens.Black, 2f, 3f);
            e.PdfDocumentTemplate.Bottom = footerElement;
        }

        void pdfExport_RowExporting(object sender, DataGridRowPdfExportingEventArgs e)
        {
            if (e.RowType == DataGridExportRowType.RecordRow)
            {
                switch ((e.Record.Data as TeeTimeScoreDtl).TEEMARKER.Trim().ToUpper())
                {
                    case "BLACK":
                        e.PdfRow.Style.BackgroundBrush = PdfBrushes.Black;
                        e.PdfRow.Style.TextBrush = PdfBrushes.WhiteSmoke;
                        return;
                    case "RED":
                        e.PdfRow.Style.BackgroundBrush = PdfBrushes.Red;
                        e.PdfRow.Style.TextBrush = PdfBrushes.WhiteSmoke;
                        return;
                    case "WHITE":
                        e.PdfRow.Style.BackgroundBrush = PdfBrushes.White;
                        e.PdfRow.Style.TextBrush = PdfBrushes.Black;
                        return;
                    case "YELLOW":
                        e.PdfRow.Style.BackgroundBrush = PdfBrushes.Yellow;
                        e.PdfRow.Style.TextBrush = PdfBrushes.Black;
                        return;
                    case "BLUE":
                        e.PdfRow.Style.BackgroundBrush = PdfBrushes.Blue;
                        e.PdfRow.Style.TextBrush = PdfBrushes.White;
                        return;
                    case "SILVER":
                        e.PdfRow.Style.BackgroundBrush = PdfBrushes.Silver;
                        e.PdfRow.Style.TextBrush = PdfBrushes.White;
                        return;
                    case "GOLD":
                        e.PdfRow.Style.BackgroundBrush = PdfBrushes.Yellow;
                        e.PdfRow.Style.TextBrush = PdfBrushes.Black;
                        return;
                    default:
                        e.PdfRow.Style.BackgroundBrush = PdfBrushes.White;
                        e.PdfRow.Style.TextBrush = PdfBrushes.Black;
                        return;
                }
            }
        }

        /// <summary>
        /// Asks for storage permission and stops if it is refused. It then exports the grid's
        /// current view onto one landscape A4 page, adds a header band, and hands the bytes to the
        /// platform ISave service. Because it is async void, the toolbar handler cannot await it or
        /// catch its exceptions.
        /// </summary>
        async void PdfExport()
        {
            var permission = await CheckPermissionsExternalStorageAsync(true);
            if (!permission) return;
            // Only CellExporting is hooked up, so PDF colors come from pdfExport_CellExporting.
            var pdfExport = new DataGridPdfExportingController();
            pdfExport.CellExporting += pdfExport_CellExporting;
           MemoryStream memoryStream = new MemoryStream();
            PdfDocument pdfDocument = new PdfDocument();
            pdfDocument.PageSettings.Orientation = PdfPageOrientation.Landscape;
            pdfDocument.PageSettings.Size = PdfPageSize.A4;
            PdfPage pdfPage = pdfDocument.Pages.Add();

            var options = new DataGridPdfExportingOption();
            options.AutoFitRowHeight = true;
            options.ExportColumnWidth = true;
            options.GridLineType = GridLineType.None;

            // For a nine-hole round, the back nine and its IN_VAL subtotal are left out.
            // PLAYERNAME, HOLE1 to HOLE9, OUT_VAL and TOTAL are still exported.
            if (ViewModel.IsNineHole)
            {
                options.ExcludedColumns = new System.Collections.Generic.List<string>();
                options.ExcludedColumns.Add("HOLE10");
                options.ExcludedColumns.Add("HOLE11");
                options.ExcludedColumns.Add("HOLE12");
                options.ExcludedColumns.Add("HOLE13");
                options.ExcludedColumns.Add("HOLE14");
                options.ExcludedColumns.Add("HOLE15");
                options.ExcludedColumns.Add("HOLE16");
                options.ExcludedColumns.Add("HOLE17");
                options.ExcludedColumns.Add("HOLE18");
                options.ExcludedColumns.Add("IN_VAL");
            }

            // The grid is drawn at y = 80, the same height as the top template built below, so the
            // header band does not cover the table.
            pdfExport.ExportToPdfGrid(dataGrid, dataGrid.View, options,pdfDocument).Draw(pdfPage, new Syncfusion.Drawing.PointF(10, 80));
            string username = App.AccountDb.GetLoginUser().Username;
            // Page width comes from the first page's client size, so the header band spans the
            // usable width.
            float width = pdfDocument.Pages[0].GetClientSize().Width;
            //Insert Header content. 
            PdfPageTemplateElement topElement = new PdfPageTemplateElement(new Syncfusion.Drawing.RectangleF(0, 0, width, 80));
            PdfFont font = new PdfStandardFont(PdfFontFamily.Courier, 20, PdfFontStyle.Bold);
            PdfStringFormat format = new PdfStringFormat();
            format.TextDirection = PdfTextDirection.RightToLeft;
            format.Alignment = PdfTextAlignment.Center;
            PdfGraphics graphics = topElement.Graphics;
            graphics.DrawString("Greenfield Links Society", font, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(0, 0, width, 30), format);

            PdfFont scfont = new PdfStandardFont(PdfFontFamily.Courier, 8, PdfFontStyle.Regular);
            // Same info line as the one the grid header event builds: login user name, booking
            // date and slot time.
            string strInfo = username + "   Booking Date:" + ViewModel.BookingDate + "   Time:" + ViewModel.SlotTime;
            graphics.DrawString(strInfo, scfont, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(0, 50, width, 30),format);
            pdfDocument.Template.Top = topElement;
            // The document is written to the memory stream before Close(true) releases it.
            pdfDocument.Save(memoryStream);

            //Close the document. 
            pdfDocument.Close(true);
            // The file is named after the booking number. For example, booking "B123" gives
            // "B123_Score.pdf".
            var filename = ViewModel.BookingNo + "_Score.pdf";
            DependencyService.Get<ISave>().Save(filename, "application/pdf", memoryStream);
        }
        /// <summary>
        /// Header cells always get white text on dark green. Among record cells, only PLAYERNAME is
        /// recolored, from the row's tee marker, and hole and total cells keep their default style.
        /// </summary>
        void pdfExport_CellExporting(object sender, DataGridCellPdfExportingEventArgs e)
        {
            if (e.CellType == DataGridExportCellType.HeaderCell)
            {
                e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.DarkGreen;
                e.PdfGridCell.Style.TextBrush = PdfBrushes.White;
            }
            if (e.CellType == DataGridExportCellType.RecordCell && e.ColumnName == "PLAYERNAME")
            {
                // The marker is trimmed and upper-cased first, so " red " matches RED. Any
                // unlisted value falls to black on white.
                switch ((e.Record.Data as TeeTimeScoreDtl).TEEMARKER.Trim().ToUpper())
                {
                    case "BLACK":
                        e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.Black;
                        e.PdfGridCell.Style.TextBrush = PdfBrushes.WhiteSmoke;
                        return;
                    case "RED":
                        e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.Red;
                        e.PdfGridCell.Style.TextBrush =PdfBrushes.White;
                        return;
                    case "WHITE":
                        e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.White;
                        e.PdfGridCell.Style.TextBrush = PdfBrushes.Black;
                        return;
                    case "YELLOW":
                        e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.Yellow;
                        e.PdfGridCell.Style.TextBrush = PdfBrushes.Black;
                        return;
                    case "BLUE":
                        e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.Blue;
                        e.PdfGridCell.Style.TextBrush = PdfBrushes.White;
                        return;
                    case "SILVER":
                        e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.Silver;
                        e.PdfGridCell.Style.TextBrush = PdfBrushes.WhiteSmoke;
                        return;
                    case "GOLD":
                        e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.Gold;
                        e.PdfGridCell.Style.TextBrush = PdfBrushes.Black;
                        return;
                    default:
                        e.PdfGridCell.Style.BackgroundBrush = PdfBrushes.White;
                        e.PdfGridCell.Style.TextBrush =PdfBrushes.Black;
                        return;
                }
            }
        }

        /// <summary>
        /// Only taps in column index 0 open the color popup. A tap whose RowData is not a
        /// TeeTimeScoreDtl is ignored.
        /// </summary>
        private void DataGrid_GridTapped(object sender, DataGridCellTappedEventArgs e)
        {
            if (e.RowColumnIndex.ColumnIndex == 0)
            {
                var item = e.RowData as TeeTimeScoreDtl;
                if (item == null)
                {
                    return;
                }
                else
                {
                    // Storing the row's AUTOID tells Set_TeeColor which score to recolor when a
                    // color is picked.
                    ViewModel.ColorRowId = item.AUTOID;
                    ViewModel.PopupColorsOpenCommand.Execute(null);
                    return;
                }

            }
        }

        /// <summary>
        /// Closing the popup by any route runs the view model's close command, keeping its popup
        /// state in step with the popup.
        /// </summary>
        void PopupColors_Closed(object sender, EventArgs e)
        {
            ViewModel.PopupColorsCloseCommand.Execute(null);
        }

        /// <summary>
        /// Applies the tapped color entry's DataDet as the new tee marker. It does nothing unless
        /// the tap carried a KeyDescDetails and ColorRowId is positive, so a ColorRowId of 0 means
        /// no row has been chosen.
        /// </summary>
        public void Set_TeeColor(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            var item = e.DataItem as KeyDescDetails;
            if (item != null)
            {
                if (ViewModel.ColorRowId > 0)
                {
                    // Every score whose AUTOID equals ColorRowId is updated, so duplicate ids
                    // would all take the new marker.
                    foreach (TeeTimeScoreDtl score in ViewModel.Score)
                    {
                        if (score.AUTOID == ViewModel.ColorRowId)
                        {
                            score.TEEMARKER = item.DataDet;
                        }
                    }
                    // Each generated row is refreshed so DataGrid_QueryRowStyle runs again and
                    // picks up the changed marker.
                    foreach (var gridrow in dataGrid.GetRowGenerator().Items)
                    {
                        gridrow.UpdateRow();
                    }
                    // The grid is passed to the command so that command can clear the selection
                    // left by the tap.
                    ViewModel.ClearGridSelectionCommand.Execute(dataGrid);
                    ViewModel.PopupColorsCloseCommand.Execute(null);

                    Task.Delay(500);
                    // The whole score list is saved, not only the recolored row.
                    App.Database.SaveScoresAsync(ViewModel.Score.ToList());
                    // A color change counts as an unsaved edit only while the scores are editable,
                    // just as a cell edit does.
                    if (ViewModel.IsEditable)
                    {
                        ViewModel.IsNotSubmitted = true;
                    }
                }
            }
        }

        /// <summary>
        /// Colors each data row from its tee marker. Rows without a TeeTimeScoreDtl keep the grid's
        /// style.
        /// </summary>
        void DataGrid_QueryRowStyle(object sender, QueryRowStyleEventArgs e)
        {
            var item = e.RowData as TeeTimeScoreDtl;
            if (item == null)
            {
                return;
            }
            else
            {
                    // The marker is upper-cased but not trimmed here, so "red" matches RED while
                    // "RED " falls to the white default.
                    switch (item.TEEMARKER.ToUpper())
                    {
                        case "BLACK":
                            e.Style.BackgroundColor = Colors.Black;
                            e.Style.ForegroundColor = Colors.WhiteSmoke;
                            break;
                        case "RED":
                            e.Style.BackgroundColor = Colors.Red;
                            e.Style.ForegroundColor = Colors.WhiteSmoke;
                            break;
                        case "WHITE":
                            e.Style.BackgroundColor = Colors.White;
                            e.Style.ForegroundColor = Colors.Black;
                            break;
                        case "YELLOW":
                            e.Style.BackgroundColor = Colors.Yellow;
                            e.Style.ForegroundColor = Colors.Black;
                            break;
                        case "BLUE":
                            e.Style.BackgroundColor = Colors.Blue;
                            e.Style.ForegroundColor = Colors.White;
                            break;
                        case "SILVER":
                            e.Style.BackgroundColor = Colors.Silver;
                            e.Style.ForegroundColor = Colors.White;
                            break;
                        case "GOLD":
                            e.Style.BackgroundColor = Colors.Yellow;
                            e.Style.ForegroundColor = Colors.Black;
                            break;
                        default:
                            e.Style.BackgroundColor = Colors.White;
                            e.Style.ForegroundColor = Colors.Black;
                            break;
                    }

                // Marking the event handled makes the grid use the style set above.
                e.Handled = true;
            }
        }

      
        /// <summary>
        /// Scores load only when none are held, so coming back to this page keeps the in-memory
        /// edits and recolors.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The landscape request sent here is undone by the "setOrientationDefault" message in
            // OnDisappearing. The two strings must match whatever receives them.
            WeakReferenceMessenger.Default.Send("setLandscapeOrientation");
            if (ViewModel.Score == null || ViewModel.Score.Count == 0)
            {
                // The false argument is passed straight to the command.
                ViewModel.LoadScoreForBookingCommand.Execute(false);
            }

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            WeakReferenceMessenger.Default.Send("setOrientationDefault");


        }
        /// <summary>
        /// Dispatches on the clicked item's Text. A Text matching none of the three branches does
        /// nothing.
        /// </summary>
        private void OnToolBarItemClicked(object sender, EventArgs e)
        {
            var toolBarItem = (ToolbarItem)sender;
            if (toolBarItem.Text == "Reset")
            {
                ViewModel.LoadScoreRefreshCommand.Execute(false);
            }
            else if (toolBarItem.Text == "Submit")
            {
                // The grid is handed to the upload command along with the request.
                ViewModel.UploadScoreCommand.Execute(dataGrid);

            }
            else if (toolBarItem.Text == "Pdf")
            {
                PdfExport();
            }
        }


    }
}
