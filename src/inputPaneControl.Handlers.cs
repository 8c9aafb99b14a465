/*
 * Event handlers for the input pane's tabs, text boxes and item list. The list box shows a
 * filtered view of originalItems, which mirrors the lines of the file at toolfilePath. Editing an
 * item checks the file for duplicates, rewrites the matching line and reloads originalItems, so
 * the next filter pass sees the change. Other handlers cover tab keyboard shortcuts, text helpers
 * for the entry boxes, saving the pane width to settings, and disposal of the image lists.
 */
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Security.Principal;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Forms.Clipboard;
using DataFormats = System.Windows.Forms.DataFormats;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using Keys = System.Windows.Forms.Keys;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Point = System.Drawing.Point;
using TextBox = System.Windows.Forms.TextBox;
using UserControl = System.Windows.Forms.UserControl;
using WindowsFormsApp1;
using Microsoft.Office.Tools.Ribbon;

namespace ExcelAddIn2
{
    public partial class inputPaneControl : UserControl
    {
        private void tabControl1_MouseLeave(object sender, EventArgs e)
        {
            
        }

        private void button26_Click(object sender, EventArgs e)
        {
            MoveUpSelectedItem();
        }

        private void button27_Click(object sender, EventArgs e)
        {
            MoveDownSelectedItem();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            // Nothing happens unless an item is selected.
            if (listBox1.SelectedItem != null)
            {
                int index = listBox1.SelectedIndex;
                string oldItem = listBox1.SelectedItem.ToString(); 
                // InputBox returns an empty string on Cancel, so the next check treats Cancel like
                // an unchanged entry and leaves everything as it is.
                string newItem = Microsoft.VisualBasic.Interaction.InputBox(ExcelAddIn2.Language.strings.edititem, Language.strings.Edit, oldItem);

                if (!string.IsNullOrEmpty(newItem) && newItem != oldItem)
                {
                    if (IsItemDuplicate(newItem))
                    {
                        // After the warning the dialog opens again by recursion, still showing the
                        // selected old item; the return stops this call from writing the rejected
                        // value.
                        MessageBox.Show(ExcelAddIn2.Language.strings.itemrepeat, ExcelAddIn2.Language.strings.datarepeat, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        buttonEdit_Click(sender, e);
                        return;
                    }
                    // The file is written before the list box, using the index captured before the
                    // dialog opened.
                    UpdateItemInFile(oldItem, newItem); 

                    listBox1.Items[index] = newItem; 
                }
            }
        }

        /// <summary>
        /// Reads the file fresh on each call and compares trimmed lines with the trimmed input,
        /// case-sensitively. For example " bolt" matches a line "bolt ", but "Bolt" does not.
        /// </summary>
        private bool IsItemDuplicate(string newItem)
        {
            string[] filelines = System.IO.File.ReadAllLines(toolfilePath);
            foreach (string item in filelines)
            {
                if (item.Trim() == newItem.Trim())
                {
                    return true;  
                }
            }
            return false;  
        }
        private void UpdateItemInFile(string oldItem, string newItem)
        {
            string[] lines = System.IO.File.ReadAllLines(toolfilePath); 

            for (int i = 0; i < lines.Length; i++)
            {
                // Only the first line whose trimmed text equals the old item is replaced, and it
                // gets the new text untrimmed. If no line matches, the file is rewritten
                // unchanged.
                if (lines[i].Trim() == oldItem.Trim())
                {
                    lines[i] = newItem;  
                    break;  
                }
            }
            System.IO.File.WriteAllLines(toolfilePath, lines); 
            // Rebuilding originalItems from every file line keeps the filter source in step with
            // the file.
            originalItems = new System.Collections.Generic.List<string>(lines);
        }

        private void FilterTextBox_TextChanged(object sender, EventArgs e)
        {
            // An empty filter matches every item, because IndexOf with an empty string returns 0.
            // For example "Ga" keeps "gauge" and drops "ruler".
            string filterText = filterTextBox.Text.Trim().ToLower();
            listBox1.Items.Clear();
            foreach (string item in originalItems)
            {
                if (item.ToLower().IndexOf(filterText, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    listBox1.Items.Add(item);
                }
            }
        }

        private void filterTextBox_VisibleChanged(object sender, EventArgs e)
        {

        }

        private void tabControl1_Resize(object sender, EventArgs e)
        {

        }
        private void tabControl1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.Tab && this.tabControl1.TabStop)
            {
                int currentIndex = this.tabControl1.SelectedIndex;
                // The index wraps around: with three tabs, index 2 goes to 0.
                int nextIndex = (currentIndex + 1) % this.tabControl1.TabCount;
                this.tabControl1.SelectedIndex = nextIndex;
                // Marking Ctrl+Tab as an input key makes the control receive it instead of using
                // it for focus navigation.
                e.IsInputKey = true;
            }
        }

        private void label10_Resize(object sender, EventArgs e)
        {

        }

        private void inputPaneControl_SizeChanged(object sender, EventArgs e)
        {
            string activeWorkbookName = Globals.ThisAddIn.Application.ActiveWorkbook.Name;
            // Nothing is saved while the left mouse button is held, so intermediate widths during
            // a drag are skipped. The pane must also be registered under the active workbook's
            // name.
            if (System.Windows.Input.Mouse.LeftButton != System.Windows.Input.MouseButtonState.Pressed
                && Globals.ThisAddIn.inputPanes.ContainsKey(activeWorkbookName) && Globals.ThisAddIn.inputPanes[activeWorkbookName] != null)
            {
                ExcelAddIn2.Properties.Settings.Default.inputwidth = Globals.ThisAddIn.inputPanes[activeWorkbookName].Width;
                ExcelAddIn2.Properties.Settings.Default.Save();
            }
        }

        private void button29_Click(object sender, EventArgs e)
        {
            // For text wrapped in parentheses, the prefix character is toggled just after the
            // opening bracket: "(12)" becomes "(Ô12)" and back again. Text that contains ")" but
            // is not wrapped is left as it is.
            if (textBox1.Text.StartsWith("(") && textBox1.Text.EndsWith(")"))
            {
                if (textBox1.Text.StartsWith("(Ô"))
                {
                    textBox1.Text = "(" + textBox1.Text.Substring(2);
                }
                else
                {
                    textBox1.Text = "(Ô" + textBox1.Text.Substring(1);
                }
            }
            else if (!textBox1.Text.Contains(")"))
            {
                // Text without any ")" gets the prefix toggled at its very start.
                if (textBox1.Text.StartsWith("Ô"))
                {
                    textBox1.Text = textBox1.Text.Substring(1);
                }
                else
                {
                    textBox1.Text = "Ô" + textBox1.Text;
                }
            }
            textBox1.Focus();
            // The caret goes to the end so typing can continue after the toggle.
            textBox1.SelectionStart = textBox1.Text.Length;
        }
        private void QtyBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter sends focus to textBox1. Because '\r' is a control character, the check below
            // does not suppress it.
            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                textBox1.Focus();
            }

            // Only digits and control keys such as Backspace get through, so the box takes only
            // unsigned whole numbers from the keyboard.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }

        }

        private void QtyBox_TextChanged(object sender, EventArgs e)
        {

        }

        private void customGroupBox3_Enter(object sender, EventArgs e)
        {

        }

        private void textBox2_TextChanged(object sender, EventArgs e)
        {
            // Setting Text below raises TextChanged again, and the flag stops that nested call
            // from re-entering. For example "5+-0.1" becomes "5±0.1".
            if (_isUpdatingTextBox)
                return;

            _isUpdatingTextBox = true;
            if (textBox2.Text.Contains("+-"))
            {                
                textBox2.Text = textBox2.Text.Replace("+-", "±");
                // Replacing Text resets the caret, so it is moved back to the end.
                textBox2.SelectionStart = textBox2.Text.Length;
            }
            _isUpdatingTextBox = false;
        }
        private void textBox1_KeyPress_1(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return submits through EnterBut_Click only when the text holds the marker
                // character. Otherwise it moves on to textBox2.
                if (textBox1.Text.Contains("～"))
                {
                    EnterBut_Click(sender, e);
                }
                else
                {
                    textBox2.Focus();
                }
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPage1)
            { textBox1.Focus(); }
        }

        private void tabControl1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                // Ctrl+1 and Ctrl+2 select tabPage1 and tabPage2. Ctrl+3 selects tabPage4, not a
                // third page named tabPage3.
                switch (e.KeyCode)
                {
                    case Keys.D1:
                        tabControl1.SelectedTab = tabPage1;
                        break;
                    case Keys.D2:
                        tabControl1.SelectedTab = tabPage2;
                        break;
                    case Keys.D3:
                        tabControl1.SelectedTab = tabPage4;
                        break;
                }
            }

        }

        private void tabPage2_Click(object sender, EventArgs e)
        {

        }

        private void listBox1_VisibleChanged(object sender, EventArgs e)
        {
            // The list is reloaded by getMeasureTool whenever visibility changes, both when the
            // list is shown and when it is hidden.
            getMeasureTool();
        }
        private void textGroupBox5_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        private void notionStyleButton28_Click(object sender, EventArgs e)
        {
            // The length check matters because Clipboard.SetText throws on an empty string.
            if (textBox3.Text.Length > 0)
            {
				Clipboard.SetText(textBox3.Text);
				System.Windows.Forms.MessageBox.Show("Copied", "Dimen Pro Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The image lists are disposed whether or not disposing is true, after the base class
            // cleanup. Setting them to null makes a repeated Dispose skip them.
            if (imageList1 != null)
            {
                imageList1.Dispose();
                imageList1 = null;
            }
            if (imageList2 != null)
            {
                imageList2.Dispose();
                imageList2 = null;
            }
        }
    }
}
