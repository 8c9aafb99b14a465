/*
 * Provides a WPF settings window for an Excel add-in where the user picks the worksheet cells
 * (number, dimension, tool, first and last measurement, upper and lower limits) and a few options
 * that the add-in keeps in its user settings. On load, getSettings fills the controls from a very
 * hidden "dimenprosettings" sheet in the active workbook if it has one, otherwise from the stored
 * user settings. Each cell button minimizes the window and asks Excel for a single cell via
 * UpdateData. Saving writes the user settings and mirrors them into rows A1 to A13 of that sheet,
 * so the choices travel with the workbook. The _IsSaved flag tracks unsaved edits so closing can
 * offer to save, and Application.Interactive is switched on while picking cells and restored on
 * close.
 */
namespace ExcelAddIn2
{
    using System;
    using System.Windows;
    using Excel = Microsoft.Office.Interop.Excel;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Controls;
    using Microsoft.Office.Interop.Excel;
    using System.Threading.Tasks;

    public partial class SettingWPF : System.Windows.Window
    {
        /// <summary>
        /// Holds the five pictures shown in the window as static properties, so each is built once,
        /// when the class is first used, and every later window reuses the same BitmapImage
        /// objects.
        /// </summary>
        public static class ImageCache
        {
            /// <summary>
            /// Builds the image from a pack URI that is relative to the add-in assembly's own
            /// resources; it does not read from the file system.
            /// </summary>
            private static BitmapImage LoadImage(string uri)
            {
                return new BitmapImage(new Uri(uri, UriKind.Relative));
            }
            public static BitmapImage Img1 { get; } = LoadImage("/Dimen Pro;component/Resources/dimtype1.png");
            public static BitmapImage Img2 { get; } = LoadImage("/Dimen Pro;component/Resources/dimtype2.png");
            public static BitmapImage Img3 { get; } = LoadImage("/Dimen Pro;component/Resources/settingtool.png");
            public static BitmapImage Img4 { get; } = LoadImage("/Dimen Pro;component/Resources/ULtype1.png");
            public static BitmapImage Img5 { get; } = LoadImage("/Dimen Pro;component/Resources/ULtype2.png");
        }

        /// <summary>
        /// Starts as true and is set to false by every edit handler that changes a setting.
        /// btnClose_Click reads it to decide whether to ask about saving.
        /// </summary>
        private bool _IsSaved = true;

        public SettingWPF()
        {
            this.InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Queues the image and settings load off the Loaded event. The work itself is
            // marshalled back to the UI thread in LoadImages, because the controls can only be
            // touched there.
            Task.Run(() =>
            {
                LoadImages();
            });
        }
        private void LoadImages()
        {
            // Invoke runs synchronously on the window's UI thread, so the controls, the Excel COM
            // calls in getSettings and the flag reset below all happen on that thread.
            this.Dispatcher.Invoke(() =>
            {
                // Use cached images avoiding multiple loads
                img1.Source = ImageCache.Img1;
                img2.Source = ImageCache.Img2;
                img3.Source = ImageCache.Img3;
                img4.Source = ImageCache.Img4;
                img5.Source = ImageCache.Img5;
                // getSettings fills the controls first. ToleranceSettingImage then sets the radio
                // buttons and grid positions again from ToleranceSetting, so that value decides
                // the final radio state.
                getSettings();
                ToleranceSettingImage();
                // Filling the controls raises the change handlers, which mark the form as unsaved.
                // Resetting the flag here makes a freshly opened window close without a prompt.
                _IsSaved = true;
            });
        }

        /// <summary>
        /// Lets the user pick one cell for the named setting and shows its address on the given
        /// button. The settingName string must match a property name in Properties.Settings, or the
        /// indexer fails.
        /// </summary>
        private void UpdateData(string settingName, System.Windows.Controls.Button button)
        {
            Globals.ThisAddIn.Application.Interactive = true;
            // Excel is made interactive and the window is minimized so the user can click on the
            // sheet while the input box is open.
            WindowState = System.Windows.WindowState.Minimized;

            Microsoft.Office.Interop.Excel.Range pickedCell = null;

            do
            {
                // Type 8 makes Excel's InputBox return a Range, and the current setting is offered
                // as the default. On Cancel, Excel returns False rather than a Range, so the "as"
                // cast yields null and the loop ends.
                pickedCell = Globals.ThisAddIn.Application.InputBox(ExcelAddIn2.Language.strings.ChooseCell, ExcelAddIn2.Language.strings.ChooseCellContent,
                    ExcelAddIn2.Properties.Settings.Default[settingName], Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, 8) as Excel.Range;
                // A multi-cell selection such as "A1:B2" is rejected with a warning and the box is
                // shown again, until the user picks a single cell or cancels.
                if (pickedCell != null && pickedCell.Cells.Count > 1)
                {
                    System.Windows.Forms.MessageBox.Show(null, ExcelAddIn2.Language.strings.ChooseSingleCell, "Warning",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            } while (pickedCell != null && pickedCell.Cells.Count > 1);

            if (pickedCell != null)
            {
                // Stores the absolute A1 address. For example, picking B3 stores "$B$3", and the
                // button shows "B3" once the dollar signs are removed.
                ExcelAddIn2.Properties.Settings.Default[settingName] = (pickedCell
                    .get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing))
                    .ToString();
                button.Content = ExcelAddIn2.Properties.Settings.Default[settingName].ToString().Replace("$", "");
                // Both branches restore the window and make Excel non-interactive again while the
                // dialog has focus.
                WindowState = System.Windows.WindowState.Normal;
                Globals.ThisAddIn.Application.Interactive = false;
            }
            else
            {
                WindowState = System.Windows.WindowState.Normal;
                Globals.ThisAddIn.Application.Interactive = false;
            }

            // The form is marked unsaved even when the user cancelled the pick.
            _IsSaved = false;
        }
        /// <summary>
        /// Chooses the separate tolerance layout: ToleranceSetting becomes false and both grids
        /// move to the left-hand position. These margins must stay in step with the false branch of
        /// ToleranceSettingImage.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            ExcelAddIn2.Properties.Settings.Default.ToleranceSetting = false;
            Grid_NoSet.Margin = new Thickness(60, 94, 0, 0);
            Grid_DimSet.Margin = new Thickness(60, 94, 0, 0);
            _IsSaved = false;
        }

        /// <summary>
        /// Chooses the shared tolerance layout: ToleranceSetting becomes true and the two grids
        /// move right. These margins must stay in step with the true branch of
        /// ToleranceSettingImage.
        /// </summary>
        private void RadioButton_Checked_1(object sender, RoutedEventArgs e)
        {
            ExcelAddIn2.Properties.Settings.Default.ToleranceSetting = true;
            Grid_NoSet.Margin = new Thickness(370, 94, 0, 0);
            Grid_DimSet.Margin = new Thickness(430, 94, 0, 0);
            _IsSaved = false;
        }

        /// <summary>
        /// Sets the radio buttons and grid margins from the stored ToleranceSetting: false checks
        /// rdoSeperate and true checks rdoSame. Checking a radio button can raise its Checked
        /// handler, which writes the same value back.
        /// </summary>
        private void ToleranceSettingImage()
        {
            if (ExcelAddIn2.Properties.Settings.Default.ToleranceSetting == false)
            {
                rdoSeperate.IsChecked = true;
                Grid_NoSet.Margin = new Thickness(60, 94, 0, 0);
                Grid_DimSet.Margin = new Thickness(60, 94, 0, 0);
            }
            else
            {
                rdoSame.IsChecked = true;
                Grid_NoSet.Margin = new Thickness(370, 94, 0, 0);
                Grid_DimSet.Margin = new Thickness(430, 94, 0, 0);
            }
        }

        /// <summary>
        /// Each of these buttons routes to UpdateData with the settings property that holds its
        /// cell address.
        /// </summary>
        private void btnDimSet_Click(object sender, RoutedEventArgs e)
        {
            UpdateData("DimCell", btnDimSet);
        }

        private void btnNoSet_Click(object sender, RoutedEventArgs e)
        {
            UpdateData("NoCell", btnNoSet);
        }

        private void btnToolSet_Click(object sender, RoutedEventArgs e)
        {
            UpdateData("ToolCell", btnToolSet);
        }

        private void btnFirstMeasureSet_Click(object sender, RoutedEventArgs e)
        {
            UpdateData("StartCal", btnFirstMeasureSet);
        }

        private void btnLastMeasureSet_Click(object sender, RoutedEventArgs e)
        {
            UpdateData("EndCal", btnLastMeasureSet);
        }

        private void btnUpper_Click(object sender, RoutedEventArgs e)
        {
            UpdateData("UpperCell", btnUpper);
        }

        private void btnLower_Click(object sender, RoutedEventArgs e)
        {
            UpdateData("LowerCell", btnLower);
        }

        /// <summary>
        /// Ticking the put-limits box enables the upper and lower limit buttons and sets
        /// putDimension to true.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            EnableBtn();
            _IsSaved = false;
        }

        /// <summary>
        /// Enables the two limit buttons and sets putDimension, so the checkbox state and the
        /// setting stay in step.
        /// </summary>
        private void EnableBtn()
        {
            btnUpper.IsEnabled = true;
            btnUpper.Foreground = new SolidColorBrush(Colors.Black);
            btnLower.IsEnabled = true;
            btnLower.Foreground = new SolidColorBrush(Colors.Black);
            ExcelAddIn2.Properties.Settings.Default.putDimension = true;
        }

        /// <summary>
        /// Greys out and disables the limit buttons and clears putDimension.
        /// </summary>
        private void DisableBtn()
        {
            btnUpper.IsEnabled = false;
            btnUpper.Foreground = new SolidColorBrush(Colors.Gray);
            btnLower.IsEnabled = false;
            btnLower.Foreground = new SolidColorBrush(Colors.Gray);
            ExcelAddIn2.Properties.Settings.Default.putDimension = false;
        }

        private void ChkPutUL_Unchecked(object sender, RoutedEventArgs e)
        {
            DisableBtn();
            _IsSaved = false;
        }

        /// <summary>
        /// Loads settings into the form. If the workbook has the settings sheet, rows A1 to A8 and
        /// A13 are copied into both the controls and Properties.Settings and then saved. Otherwise
        /// the user settings are reloaded from their store and shown. Any exception is shown in a
        /// message box instead of being thrown.
        /// </summary>
        public void getSettings()
        {
            Worksheet dimenprosettings = null;
            try
            {
                Workbook theWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                bool sheetExists = false;

                // The sheet is found by an exact, case-sensitive name comparison; with no match,
                // dimenprosettings stays null and the else branch is used.
                foreach (Worksheet sheet in theWorkbook.Worksheets)
                {
                    if (sheet.Name == "dimenprosettings")
                    {
                        dimenprosettings = sheet;
                        sheetExists = true;
                        break;
                    }
                }

                if (sheetExists)
                {
                    // Excel returns a stored boolean as a bool, whose ToString gives "True" or
                    // "False". An empty or unparseable A1 makes TryParse fail and leaves
                    // toleranceSetting false.
                    if (bool.TryParse(dimenprosettings.Range["A1"].Value?.ToString(), out bool toleranceSetting) && toleranceSetting)
                    {
                        rdoSame.IsChecked = false;
                        rdoSeperate.IsChecked = true;
                    }
                    else
                    {
                        rdoSame.IsChecked = true;
                        rdoSeperate.IsChecked = false;
                    }

                    ExcelAddIn2.Properties.Settings.Default.ToleranceSetting = toleranceSetting;
                    // A2 to A8 hold the addresses written by CreateSettingsSheetAndWriteData. An
                    // empty cell gives the button null content and an empty-string setting.
                    btnNoSet.Content = dimenprosettings.Range["A2"].Value?.ToString().Replace("$", "");
                    ExcelAddIn2.Properties.Settings.Default.NoCell = dimenprosettings.Range["A2"].Value?.ToString() ?? "";
                    btnDimSet.Content = dimenprosettings.Range["A3"].Value?.ToString().Replace("$", "");
                    ExcelAddIn2.Properties.Settings.Default.DimCell = dimenprosettings.Range["A3"].Value?.ToString() ?? "";
                    btnToolSet.Content = dimenprosettings.Range["A4"].Value?.ToString().Replace("$", "");
                    ExcelAddIn2.Properties.Settings.Default.ToolCell = dimenprosettings.Range["A4"].Value?.ToString() ?? "";
                    btnFirstMeasureSet.Content = dimenprosettings.Range["A5"].Value?.ToString().Replace("$", "");
                    ExcelAddIn2.Properties.Settings.Default.StartCal = dimenprosettings.Range["A5"].Value?.ToString() ?? "";
                    btnLastMeasureSet.Content = dimenprosettings.Range["A6"].Value?.ToString().Replace("$", "");
                    ExcelAddIn2.Properties.Settings.Default.EndCal = dimenprosettings.Range["A6"].Value?.ToString() ?? "";
                    btnUpper.Content = dimenprosettings.Range["A7"].Value?.ToString().Replace("$", "");
                    ExcelAddIn2.Properties.Settings.Default.UpperCell = dimenprosettings.Range["A7"].Value?.ToString() ?? "";
                    btnLower.Content = dimenprosettings.Range["A8"].Value?.ToString().Replace("$", "");
                    ExcelAddIn2.Properties.Settings.Default.LowerCell = dimenprosettings.Range["A8"].Value?.ToString() ?? "";
                    // An empty A13 becomes "", which is not "False", so it takes the else branch
                    // and checks the box. Only the exact text "False" unchecks it.
                    string putDimensionText = dimenprosettings.Range["A13"].Value?.ToString() ?? "";
                    if (putDimensionText == null || putDimensionText == "False")
                    {
                        ChkPutUL.IsChecked = false;
                        ExcelAddIn2.Properties.Settings.Default.putDimension = false;
                    }
                    else
                    {
                        ChkPutUL.IsChecked = true;
                        ExcelAddIn2.Properties.Settings.Default.putDimension = true;
                    }
                    // enableQuickAdds is never stored on the sheet, so it always comes from the
                    // user settings.
                    ChkQuickAdd.IsChecked = ExcelAddIn2.Properties.Settings.Default.enableQuickAdds;
                    VisibleQuickAddButtons();
                    if (ChkPutUL.IsChecked == false)
                    {
                        DisableBtn();
                    }
                    else
                    {
                        EnableBtn();
                    }
                    // Persists the sheet's values as the user settings, so they become the
                    // defaults for workbooks that have no settings sheet.
                    ExcelAddIn2.Properties.Settings.Default.Save();
                }
                else
                {
                    // Reload rereads the stored user settings and discards any in-memory changes
                    // that were never saved.
                    ExcelAddIn2.Properties.Settings.Default.Reload();

                    if (ExcelAddIn2.Properties.Settings.Default.ToleranceSetting == true)
                    {
                        rdoSame.IsChecked = true;
                        rdoSeperate.IsChecked = false;
                    }
                    else
                    {
                        rdoSame.IsChecked = false;
                        rdoSeperate.IsChecked = true;
                    }
                    btnDimSet.Content = ExcelAddIn2.Properties.Settings.Default.DimCell.Replace("$", "");
                    btnNoSet.Content = ExcelAddIn2.Properties.Settings.Default.NoCell.Replace("$", "");
                    btnToolSet.Content = ExcelAddIn2.Properties.Settings.Default.ToolCell.Replace("$", "");
                    btnFirstMeasureSet.Content = ExcelAddIn2.Properties.Settings.Default.StartCal.Replace("$", "");
                    btnLastMeasureSet.Content = ExcelAddIn2.Properties.Settings.Default.EndCal.Replace("$", "");
                    btnUpper.Content = ExcelAddIn2.Properties.Settings.Default.UpperCell.Replace("$", "");
                    btnLower.Content = ExcelAddIn2.Properties.Settings.Default.LowerCell.Replace("$", "");
                    ChkPutUL.IsChecked = ExcelAddIn2.Properties.Settings.Default.putDimension;
                    if (ChkPutUL.IsChecked == false)
                    {
                        DisableBtn();
                    }
                    else
                    {
                        EnableBtn();
                    }
                    ChkQuickAdd.IsChecked = ExcelAddIn2.Properties.Settings.Default.enableQuickAdds;
                    VisibleQuickAddButtons();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error: " + ex.Message);
            }
            finally
            {
                // Releases the runtime wrapper for the sheet in both paths, including after an
                // error.
                if (dimenprosettings != null)
                {
                    // Release the COM object
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dimenprosettings);
                    dimenprosettings = null;
                }
            }
        }

        /// <summary>
        /// Saves the user settings, then writes them into the workbook's settings sheet, refreshes
        /// the quick-add ribbon buttons and invalidates the ribbon so its controls are queried
        /// again.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            ExcelAddIn2.Properties.Settings.Default.Save();
            CreateSettingsSheetAndWriteData();
            _IsSaved = true;
            VisibleQuickAddButtons();
            Globals.Ribbons.Ribbon1.RibbonUI.Invalidate();
        }

        /// <summary>
        /// Closes at once when nothing changed. Otherwise it asks to save: Yes saves and closes, No
        /// closes without saving, and Cancel leaves the window open.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (_IsSaved == true)
            {
                Globals.ThisAddIn.Application.Interactive = true;
                this.Close();
            }
            else if (_IsSaved == false)
            {
                // The WinForms DialogResult is cast to the WPF MessageBoxResult. This works
                // because Yes, No and Cancel have the same numeric values in both enums.
                MessageBoxResult result = (MessageBoxResult)System.Windows.Forms.MessageBox.Show(ExcelAddIn2.Language.strings.UnsavingHint, ExcelAddIn2.Language.strings.Unsaved, System.Windows.Forms.MessageBoxButtons.YesNoCancel);
                if (result == MessageBoxResult.Yes)
                {
                    btnSave_Click(sender, e);
                    Globals.ThisAddIn.Application.Interactive = true;
                    this.Close();
                }
                else if (result == MessageBoxResult.No)
                {
                    Globals.ThisAddIn.Application.Interactive = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Finds or creates the "dimenprosettings" sheet and writes the settings in a fixed row
        /// order, A1 to A13. getSettings reads back only A1 to A8 and A13, so this row layout must
        /// match it.
        /// </summary>
        private void CreateSettingsSheetAndWriteData()
        {
            Worksheet dimenprosettings = null;
            try
            {
                Workbook theWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                bool sheetExists = false;

                foreach (Worksheet sheet in theWorkbook.Worksheets)
                {
                    if (sheet.Name == "dimenprosettings")
                    {
                        dimenprosettings = sheet;
                        sheetExists = true;
                        break;
                    }
                }

                if (!sheetExists)
                {
                    // A new sheet is added to the active workbook and renamed, so a later lookup
                    // by name finds it.
                    dimenprosettings = (Worksheet)theWorkbook.Worksheets.Add();
                    dimenprosettings.Name = "dimenprosettings";
                }
                dimenprosettings.Range["A1"].Value = ExcelAddIn2.Properties.Settings.Default.ToleranceSetting;
                dimenprosettings.Range["A2"].Value = ExcelAddIn2.Properties.Settings.Default.NoCell;
                dimenprosettings.Range["A3"].Value = ExcelAddIn2.Properties.Settings.Default.DimCell;
                dimenprosettings.Range["A4"].Value = ExcelAddIn2.Properties.Settings.Default.ToolCell;
                dimenprosettings.Range["A5"].Value = ExcelAddIn2.Properties.Settings.Default.StartCal;
                dimenprosettings.Range["A6"].Value = ExcelAddIn2.Properties.Settings.Default.EndCal;
                dimenprosettings.Range["A7"].Value = ExcelAddIn2.Properties.Settings.Default.UpperCell;
                dimenprosettings.Range["A8"].Value = ExcelAddIn2.Properties.Settings.Default.LowerCell;
                dimenprosettings.Range["A9"].Value = ExcelAddIn2.Properties.Settings.Default.xcordfix;
                dimenprosettings.Range["A10"].Value = ExcelAddIn2.Properties.Settings.Default.ycordfix;
                dimenprosettings.Range["A11"].Value = ExcelAddIn2.Properties.Settings.Default.inputwidth;
                dimenprosettings.Range["A12"].Value = ExcelAddIn2.Properties.Settings.Default.taskPaneWidth;
                dimenprosettings.Range["A13"].Value = ExcelAddIn2.Properties.Settings.Default.putDimension;
                // Very hidden sheets do not appear in Excel's Unhide dialog and can only be shown
                // again from code.
                dimenprosettings.Visible = Excel.XlSheetVisibility.xlSheetVeryHidden;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error: " + ex.Message);
            }
            finally
            {
                if (dimenprosettings != null)
                {
                    // Release the COM object
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(dimenprosettings);
                    dimenprosettings = null;
                }
            }
        }
        private void sdrHor_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void sdrVer_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Changes only the in-memory setting. The ribbon buttons change when
        /// VisibleQuickAddButtons next runs, on save or on load.
        /// </summary>
        private void ChkQuickAdd_Checked(object sender, RoutedEventArgs e)
        {
            ExcelAddIn2.Properties.Settings.Default.enableQuickAdds = true;
        }

        private void ChkQuickAdd_Unchecked(object sender, RoutedEventArgs e)
        {
            ExcelAddIn2.Properties.Settings.Default.enableQuickAdds = false;
        }
        /// <summary>
        /// Shows or hides the three quick-add ribbon buttons together, according to
        /// enableQuickAdds.
        /// </summary>
        private void VisibleQuickAddButtons()
        {
            Globals.Ribbons.Ribbon1.button3.Visible = ExcelAddIn2.Properties.Settings.Default.enableQuickAdds;
            Globals.Ribbons.Ribbon1.button4.Visible = ExcelAddIn2.Properties.Settings.Default.enableQuickAdds;
            Globals.Ribbons.Ribbon1.button7.Visible = ExcelAddIn2.Properties.Settings.Default.enableQuickAdds;
        }

        /// <summary>
        /// Restores Excel's interactivity however the window is closed, including from the title
        /// bar, which the close button's own handling does not cover.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Globals.ThisAddIn.Application.Interactive = true;
        }

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void rdoSeperate_Initialized(object sender, EventArgs e)
        {

        }
    }
}
