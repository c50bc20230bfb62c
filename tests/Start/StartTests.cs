/*
 * Drives the program's start-up dialogs in xUnit tests: each form is shown modally, clicks are
 * simulated from its Shown handler or from a timer, and what reached the registry is checked
 * afterwards. Each registry test points a static root (OptionsData.m_HRMS or
 * WindowsReg.PROGRAMROOTE) at TestRoot, deletes that key tree before and after, and restores the
 * old root in finally, so the tests must not overlap. Dialogs that block a call are closed by a
 * timer that polls Application.OpenForms, because a modal loop still handles timer ticks. The
 * licence check is a non-public static method reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using DataAccess;
using WindowsInterface;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start as Program.Main runs it: the language picker, the saved-database list of the
    /// database picker, and the licence check.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// The settings root the tests write under, instead of the program's; it is removed
        /// before and after each test.
        /// </summary>
        private const string TestRoot = "StartTests";

        private static void DeleteTestRoot()
        {
            // Passing false to DeleteSubKeyTree makes a missing test root a no-op, so the same
            // call works before a first run and after cleanup.
            Registry.CurrentUser.CreateSubKey("Software").DeleteSubKeyTree(TestRoot, false);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // With searchAllChildren true, nested containers are searched too; Single throws when
            // the name matches no control or several, so a renamed control fails the test instead
            // of being silently skipped.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The message boxes MessageBox.Show opens; only these are closed by a test's timer, so
        /// forms of tests running beside it are left alone.
        /// </summary>
        private static bool IsMessageBox(Form f)
        {
            return f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm";
        }

        /// <summary>
        /// Shows the form modally as the program does, running act once it is on screen, and
        /// disposes it once closed.
        /// </summary>
        private static DialogResult ShowAndDo(Form form, Action act)
        {
            // Subscribing before ShowDialog lets act run inside the modal loop; if act leaves the
            // form open, ShowDialog does not return, so every act here ends with a click that
            // closes it.
            form.Shown += (s, e) => act();
            // After disposal the form object is still referenced, so fields such as
            // m_SelectedDataRegistry can be read once ShowDialog returns.
            using (form)
                return form.ShowDialog();
        }

        [Fact]
        public void LanguagePickerStoresTheChoiceThatOptionsDataReadsBack()
        {
            // The root is a static shared with the rest of the program, so the old value is kept
            // for the finally block.
            string oldRoot = OptionsData.m_HRMS;
            OptionsData.m_HRMS = TestRoot;
            DeleteTestRoot();
            try
            {
                // With the test tree just deleted, nothing is stored and GetShowLang reads 0;
                // after OK the same call reads 1.
                Assert.Equal(0, OptionsData.GetShowLang());
                LanguageForm picker = new LanguageForm();
                Assert.Equal(DialogResult.OK, ShowAndDo(picker, () =>
                {
                    Find<RadioButton>(picker, "englishRadioButton").Checked = true;
                    Find<Button>(picker, "okButton").PerformClick();
                }));
                Assert.Equal("en-US", OptionsData.GetLanguage());
                Assert.Equal(1, OptionsData.GetShowLang());

                // Cancel, as the program treats it, stores nothing.
                LanguageForm again = new LanguageForm();
                // A fresh picker preselects English, which shows the form reads back the stored
                // choice.
                Assert.True(Find<RadioButton>(again, "englishRadioButton").Checked);
                Assert.Equal(DialogResult.Cancel, ShowAndDo(again, () =>
                {
                    Find<RadioButton>(again, "arabicRadioButton").Checked = true;
                    Find<Button>(again, "cancelButton").PerformClick();
                }));
                // Arabic was checked before Cancel, yet the stored language is still en-US.
                Assert.Equal("en-US", OptionsData.GetLanguage());
            }
            finally
            {
                DeleteTestRoot();
                OptionsData.m_HRMS = oldRoot;
            }
        }

        [Fact]
        public void DatabasePickerAddsAndEditsTheSavedListThatTheStartReads()
        {
            string oldRoot = WindowsReg.PROGRAMROOTE;
            WindowsReg.PROGRAMROOTE = TestRoot;
            DeleteTestRoot();
            try
            {
                // The OK path stores the entry and closes with OK, as the saved count below
                // confirms.
                OpenForm picker = new OpenForm(1);
                Assert.Equal(DialogResult.OK, ShowAndDo(picker, () =>
                {
                    Find<Button>(picker, "newButton").PerformClick();
                    Find<TextBox>(picker, "nameTextBox").Text = "Shop";
                    Find<TextBox>(picker, "serverTextBox").Text = "dbhost";
                    Find<ComboBox>(picker, "databaseComboBox").Text = "ShopData";
                    Find<TextBox>(picker, "userTextBox").Text = "cashier";
                    Find<TextBox>(picker, "passwordTextBox").Text = "pw";
                    Find<Button>(picker, "okButton").PerformClick();
                }));
                Business.OpenDatabase.DataRegistry chosen = picker.m_SelectedDataRegistry;
                Assert.Equal("ShopData", chosen.m_connectionInfo.DataBaseName);

                Business.OpenDatabase.DataRegistryCollection saved = Business.OpenDatabase.LoadDataRegistriesFromReg();
                Assert.Equal(1, saved.Count);
                Business.OpenDatabase.DataRegistry entry = saved[0];
                Assert.Equal("Shop", entry.m_Name);
                Assert.Equal("dbhost", entry.m_connectionInfo.ServerName);
                Assert.Equal("cashier", entry.m_connectionInfo.userName);
                Assert.Equal("pw", entry.m_connectionInfo.password);
                // Integrated is 1 for a new entry whose box was never touched; checking the box
                // later stores 0, so the stored flag runs opposite to the box.
                Assert.Equal(1, entry.m_connectionInfo.Integrated);
                Assert.Equal(BaseClass.DataBaseType.SQLServer, entry.m_connectionInfo.DatabaseType);

                // Editing the entry writes over it; the list keeps its length.
                OpenForm editor = new OpenForm(1);
                // The value is read inside the lambda because the fields are only filled while the
                // form is on screen.
                string shownDatabase = "";
                Assert.Equal(DialogResult.Cancel, ShowAndDo(editor, () =>
                {
                    Find<ListBox>(editor, "databasesListBox").SelectedIndex = 0;
                    shownDatabase = Find<ComboBox>(editor, "databaseComboBox").Text;
                    Find<ComboBox>(editor, "databaseComboBox").Text = "ShopData2";
                    Find<CheckBox>(editor, "integratedCheckBox").Checked = true;
                    // Save writes without closing, and Cancel then ends the dialog, so the stored
                    // change does not depend on the dialog result.
                    Find<Button>(editor, "saveButton").PerformClick();
                    Find<Button>(editor, "cancelButton").PerformClick();
                }));
                Assert.Equal("ShopData", shownDatabase);
                saved = Business.OpenDatabase.LoadDataRegistriesFromReg();
                // Still one entry: the edit overwrote the existing entry rather than adding a
                // second one.
                Assert.Equal(1, saved.Count);
                Assert.Equal("ShopData2", saved[0].m_connectionInfo.DataBaseName);
                Assert.Equal(0, saved[0].m_connectionInfo.Integrated);
            }
            finally
            {
                DeleteTestRoot();
                WindowsReg.PROGRAMROOTE = oldRoot;
            }
        }

        [Fact]
        public void DatabasePickerKeepsAnIncompleteEntryOut()
        {
            string oldRoot = WindowsReg.PROGRAMROOTE;
            WindowsReg.PROGRAMROOTE = TestRoot;
            DeleteTestRoot();
            // This is a Windows Forms timer, so its ticks run on the UI thread inside the modal
            // loop every 300 ms and close the warning that the OK click raises.
            Timer closer = new Timer { Interval = 300 };
            closer.Tick += (s, e) =>
            {
                // ToList takes a snapshot, because closing a form changes Application.OpenForms
                // during enumeration.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(IsMessageBox).ToList())
                    f.Close();
            };
            try
            {
                // No database name: Open warns and neither saves nor closes.
                OpenForm picker = new OpenForm(1);
                closer.Start();
                Assert.Equal(DialogResult.Cancel, ShowAndDo(picker, () =>
                {
                    Find<Button>(picker, "newButton").PerformClick();
                    Find<TextBox>(picker, "serverTextBox").Text = "dbhost";
                    // The warning blocks inside PerformClick until the timer closes it; only then
                    // does the Cancel click run.
                    Find<Button>(picker, "okButton").PerformClick();
                    Find<Button>(picker, "cancelButton").PerformClick();
                }));
                Assert.Null(picker.m_SelectedDataRegistry);
                Assert.Equal(0, Business.OpenDatabase.LoadDataRegistriesFromReg().Count);
            }
            finally
            {
                // Stopping the timer keeps it from closing message boxes after this test.
                closer.Stop();
                DeleteTestRoot();
                WindowsReg.PROGRAMROOTE = oldRoot;
            }
        }

        [Fact]
        public void WithoutADongleTheLicenceCheckRefusesAfterTheActivationDialog()
        {
            // The type is looked up in the assembly that holds LanguageForm; if either lookup
            // finds nothing, the test fails with an exception instead of an assertion.
            MethodInfo checkLicense = typeof(LanguageForm).Assembly.GetType("POS.Program").GetMethod("checkLicense", BindingFlags.NonPublic | BindingFlags.Static);
            List<string> shown = new List<string>();
            bool activationRefused = false;
            Timer closer = new Timer { Interval = 300 };
            closer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is ActivateByHDDSerial || IsMessageBox(f)).ToList())
                {
                    shown.Add(f.GetType().Name);
                    if (f is ActivateByHDDSerial)
                    {
                        Find<TextBox>(f, "codeTextBox").Text = "1234-5678-9012";
                        Find<Button>(f, "activateButton").PerformClick();
                        // True only when the dialog is still visible after the click and shows a
                        // message, i.e. the code was refused and the dialog stayed open.
                        activationRefused = f.Visible && Find<Label>(f, "messageLabel").Text != "";
                    }
                    f.Close();
                }
            };
            closer.Start();
            // A null target suits a static method and null arguments suit no parameters; the call
            // blocks this thread while its dialogs run, and the timer closes them.
            bool passed = (bool)checkLicense.Invoke(null, null);
            closer.Stop();

            Assert.False(passed);
            Assert.True(activationRefused);
            // The exact order is checked: first the activation dialog, then a single message box.
            Assert.Equal(new[] { "ActivateByHDDSerial", "MessageBoxForm" }, shown);
            // On this refused path the static usbTimer is left unset.
            Assert.Null(POS.PosBill2.usbTimer);
        }
    }
}
