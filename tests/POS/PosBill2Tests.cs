/*
 * Drives the POS sales form and its dialogs through reflection, calling private handlers and
 * setting private fields directly, so that line totals, VAT, discounts, entry-line commands, arrow
 * keys, merging of lines, config parsing, unit choice and payment can be checked without a
 * database. Each test builds a fresh form with NewBill, fills lines with AddLine and then reads
 * the numbers from the cells' Tag values and from m_Bill_Ext_Struct. Cell Value holds the text
 * that is shown, while Tag holds the number the form calculates with, so both are set for every
 * cell.
 */
using System;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DataAccess;
using POS;
using WindowsInterface;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The sales screen without a database: PosBill2's own constructor runs (its fields and the
    /// designer layout) up to its first database read, the bill type lookup; the bill type row and the
    /// grid columns that initItemGrid would read from the bill type's fields are then given in
    /// memory, with the names initItemGrid gives them.
    /// </summary>
    public class PosBill2Tests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The overload is chosen from the runtime types of the arguments, so no argument may be
        /// null. TargetInvocationException is unwrapped so that a test sees the exception the
        /// method actually threw.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            try { return o.GetType().GetMethod(name, Any, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        static void Set(object o, string name, object v) { o.GetType().GetField(name, Any).SetValue(o, v); }
        static DataGridView Grid(PosBill2 bill) { return Get<DataGridView>(bill, "m_ItemGrid"); }

        static PosBill2 NewBill()
        {
            // The instance is created without running any constructor, and the constructor is then
            // invoked on that same instance, so the half-built form remains usable after its
            // constructor throws.
            PosBill2 bill = (PosBill2)FormatterServices.GetUninitializedObject(typeof(PosBill2));
            try { typeof(PosBill2).GetConstructor(Type.EmptyTypes).Invoke(bill, null); }
            catch (TargetInvocationException) { }
            // Proves that the designer layout finished before the exception, so the labels and
            // grid exist.
            Assert.NotNull(Get<Label>(bill, "totalLabel"));
            DataTable type = new DataTable();
            type.Columns.Add("Line1Color", typeof(int));
            type.Columns.Add("Line2Color", typeof(int));
            type.Rows.Add(16777215, 16777215);
            bill.m_BillTypeRow = type.Rows[0];
            // Gives the bill rights to read and change prices.
            Set(bill, "m_BillSec", new AccDataAccess.Security.RecSecFunc { m_ReadPrice = true, m_ChangePrice = true });
            foreach (string c in new[] { "BarCodeCol", "Qty", "Price", "TotalPrice", "VATRatio", "VAT", "DiscRatio", "DiscValue", "EndTotalPrice", "noteCol" })
                Grid(bill).Columns.Add(c, c);
            // Needs the columns added above, because the tests then address cells by column name
            // in rows 0 to 3.
            Call(bill, "InitItemGridRows");
            return bill;
        }

        /// <summary>
        /// vatRatio is a fraction, so 0.15 is shown as "15 %" but kept as 0.15 in the Tag.
        /// </summary>
        static void AddLine(PosBill2 bill, int row, Guid mat, double qty, double price, double vatRatio = 0)
        {
            DataGridView g = Grid(bill);
            g["BarCodeCol", row].Value = "item " + row;
            g["BarCodeCol", row].Tag = new ItemRowInfo { MatGUID = mat, unity = 1, UnityFact = 1 };
            g["Qty", row].Value = qty.ToString();
            g["Qty", row].Tag = qty;
            g["Price", row].Value = price.ToString();
            g["Price", row].Tag = price;
            g["VATRatio", row].Value = (vatRatio * 100) + " %";
            g["VATRatio", row].Tag = vatRatio;
            // Recalculates this line and the bill totals. Any discount already in the row's cells
            // is included.
            Call(bill, "ReCalcTotalPrice", row);
            g.CurrentCell = g[0, row];
            // m_NewRow marks the next free line, so further entries go below this one.
            Set(bill, "m_NewRow", row + 1);
        }

        /// <summary>
        /// The form's own key handler is called directly, with the form as sender.
        /// </summary>
        static void Key(PosBill2 bill, Keys key) { Call(bill, "PosBill_KeyDown", bill, new KeyEventArgs(key)); }

        static void Enter(PosBill2 bill, string entry)
        {
            Get<Label>(bill, "AddItemLabel").Text = entry;
            Key(bill, Keys.Return);
        }

        static double Qty(PosBill2 bill, int row) { return (double)Grid(bill)["Qty", row].Tag; }

        [Fact]
        public void TotalsAddVatAndTakeOffTheLineDiscount()
        {
            PosBill2 bill = NewBill();
            AddLine(bill, 0, Guid.NewGuid(), 2, 10, 0.15);
            Grid(bill)["DiscValue", 1].Value = "1";
            Grid(bill)["DiscValue", 1].Tag = 1.0;
            AddLine(bill, 1, Guid.NewGuid(), 1, 5, 0.15);

            PosBill2.Bill_Ext_Struct s = bill.m_Bill_Ext_Struct;
            Assert.Equal(25, s.m_TotalItems, 6);
            Assert.Equal(3.75, s.VATSum, 6);
            Assert.Equal(1, s.ItemDiscSum, 6);
            Assert.Equal(27.75, s.m_BillEndTotal, 6);
            Assert.Equal(23.0, (double)Grid(bill)["EndTotalPrice", 0].Tag, 6);
            Assert.Equal(StsticValue.GetPriceFormates(27.75), Get<Label>(bill, "totalLabel").Text);
        }

        [Fact]
        public void VatIsTakenAfterTheLineDiscountWhenTheOptionIsOn()
        {
            PosBill2 bill = NewBill();
            // With the option on, VAT is taken from 5 − 1 = 4, which gives 0.6 and an end total of
            // 4.6.
            Set(bill, "m_CalcVATAfterItemDiscAndExtraVal", true);
            Grid(bill)["DiscValue", 0].Value = "1";
            Grid(bill)["DiscValue", 0].Tag = 1.0;
            AddLine(bill, 0, Guid.NewGuid(), 1, 5, 0.15);

            Assert.Equal(0.6, bill.m_Bill_Ext_Struct.VATSum, 6);
            Assert.Equal(4.6, bill.m_Bill_Ext_Struct.m_BillEndTotal, 6);
        }

        [Fact]
        public void EntryLineCommandsChangeTheCurrentLine()
        {
            PosBill2 bill = NewBill();
            bill.m_POSoptions.m_CanChangeItemDisc = true;
            bill.m_POSoptions.m_CanChangeItemPrice = true;
            AddLine(bill, 0, Guid.NewGuid(), 1, 10);

            // q sets the quantity, dr sets a discount ratio in percent and n sets the note. After
            // s 12 the price is 12, as TotalPrice 36 = 3 × 12 shows. The 10% discount is 3.6, so
            // the end total is 36 − 3.6 = 32.4, and each entry clears the entry label.
            Enter(bill, "q 3");
            Enter(bill, "dr10");
            Enter(bill, "n gift");
            Enter(bill, "s 12");

            DataGridView g = Grid(bill);
            Assert.Equal(3.0, Qty(bill, 0));
            Assert.Equal(36.0, (double)g["TotalPrice", 0].Tag, 6);
            Assert.Equal(0.1, (double)g["DiscRatio", 0].Tag, 6);
            Assert.Equal(3.6, (double)g["DiscValue", 0].Tag, 6);
            Assert.Equal("gift", g["noteCol", 0].Value);
            Assert.Equal(32.4, bill.m_Bill_Ext_Struct.m_BillEndTotal, 6);
            Assert.Equal("", Get<Label>(bill, "AddItemLabel").Text);
        }

        [Fact]
        public void EntryLineCommandsNeedTheirPermissionAndANumber()
        {
            PosBill2 bill = NewBill();
            AddLine(bill, 0, Guid.NewGuid(), 2, 10);

            // Without m_CanChangeItemDisc, dr is ignored. A zero or non-numeric quantity is
            // rejected, and p 12.5 leaves the total at 2 × 10 = 20.
            Enter(bill, "dr10");
            Enter(bill, "q 0");
            Enter(bill, "q x");
            Enter(bill, "p 12.5");

            Assert.Null(Grid(bill)["DiscRatio", 0].Tag);
            Assert.Equal(2.0, Qty(bill, 0));
            Assert.Equal(20, bill.m_Bill_Ext_Struct.m_BillEndTotal, 6);
        }

        [Fact]
        public void ArrowKeysStepTheQuantityAndKeepItsSign()
        {
            PosBill2 bill = NewBill();
            AddLine(bill, 0, Guid.NewGuid(), 1, 10);

            // Left does not take the quantity below 1, and Right adds 1.
            Key(bill, Keys.Left);
            Assert.Equal(1.0, Qty(bill, 0));
            Key(bill, Keys.Right);
            Key(bill, Keys.Right);
            Assert.Equal(3.0, Qty(bill, 0));
            Assert.Equal(30, bill.m_Bill_Ext_Struct.m_BillEndTotal, 6);
            Key(bill, Keys.Left);
            Assert.Equal(2.0, Qty(bill, 0));

            // On a negative line, Left moves the quantity toward zero and Right moves it away from
            // zero. The bill total is 2 × 10 − 3 × 10 = −10.
            AddLine(bill, 1, Guid.NewGuid(), -3, 10);
            Key(bill, Keys.Left);
            Assert.Equal(-2.0, Qty(bill, 1));
            Key(bill, Keys.Right);
            Assert.Equal(-3.0, Qty(bill, 1));
            Assert.Equal(-10, bill.m_Bill_Ext_Struct.m_BillEndTotal, 6);
        }

        [Fact]
        public void F4OnTheItemCellCopiesAnEmptyLineAboveAndClearsTheUnitCells()
        {
            PosBill2 bill = NewBill();
            AddLine(bill, 1, Guid.NewGuid(), 1, 10, 0.15);
            DataGridView g = Grid(bill);
            // Row 0 is empty, so F4 on row 1's item cell copies that empty line down, clearing the
            // item and VAT Tags.
            g.CurrentCell = g["BarCodeCol", 1];

            Call(bill, "m_DetailGrid_KeyDown", g, new KeyEventArgs(Keys.F4));

            Assert.Null(g["BarCodeCol", 1].Tag);
            Assert.Null(g["VATRatio", 1].Tag);
        }

        [Fact]
        public void IdenticalLinesAreMergedAtTheEndOfTheBill()
        {
            PosBill2 bill = NewBill();
            Guid a = Guid.NewGuid();
            AddLine(bill, 0, a, 3, 10);
            AddLine(bill, 1, Guid.NewGuid(), 1, 5);
            AddLine(bill, 2, a, 2, 10);
            // Rows 0 and 2 hold the same item at the same price, while row 3 has the same item at
            // price 12.
            AddLine(bill, 3, a, 1, 12);

            Call(bill, "AssemblageSameItems");

            DataGridView g = Grid(bill);
            // Rows 0 and 2 merge into quantity 5 and total 50. The line priced at 12 stays
            // separate and moves up to index 2, and m_NewRow drops to 3, giving 50 + 5 + 12 = 67.
            Assert.Equal(5.0, Qty(bill, 0));
            Assert.Equal(50.0, (double)g["TotalPrice", 0].Tag, 6);
            Assert.Equal(12.0, (double)g["Price", 2].Tag);
            Assert.Equal(3, Get<int>(bill, "m_NewRow"));
            Assert.Equal(67, bill.m_Bill_Ext_Struct.m_BillEndTotal, 6);
        }

        [Fact]
        public void AnItemEnteredAgainAddsOneToItsLineWhenTheOptionIsOn()
        {
            PosBill2 bill = NewBill();
            bill.m_POSoptions.AssemblageMaterialWhenEnterAdd = true;
            Guid a = Guid.NewGuid();
            AddLine(bill, 0, a, 2, 10);

            // The arguments' runtime types pick the AddMaterial overload. With the option on,
            // entering item a again adds 1 to row 0 and leaves row 1 empty.
            Call(bill, "AddMaterial", new DataTable().NewRow(), 1, a, "1", "A", "");

            Assert.Equal(3.0, Qty(bill, 0));
            Assert.Null(Grid(bill)["BarCodeCol", 1].Tag);
            Assert.Equal(30, bill.m_Bill_Ext_Struct.m_BillEndTotal, 6);
        }

        [Fact]
        public void PosOptionsAreReadFromTheConfigRows()
        {
            Guid cash = Guid.NewGuid();
            DataTable t = new DataTable();
            t.Columns.Add("Name");
            t.Columns.Add("Value");
            // Both "1" and "True" are read as true, and "0" as false.
            t.Rows.Add(AccDataAccess.POS.CanDeleteItem, "1");
            t.Rows.Add(AccDataAccess.POS.CanReturnInvoice, "True");
            t.Rows.Add(AccDataAccess.POS.CanAddCustomer, "0");
            t.Rows.Add(AccDataAccess.POS.CashAcc, cash.ToString());
            // The code 4 is expected to map to the Price2 price type.
            t.Rows.Add(AccDataAccess.POS.DefPriceForSales, "4");
            // An empty phone length is expected to fall back to 11.
            t.Rows.Add(AccDataAccess.POS.PhoneNumberLength, "");
            t.Rows.Add(AccDataAccess.POS.PrinterName, "Receipts");

            // ReadPOSconfig is an instance method, so it is called on a fresh bill.
            PosBill2.POSoptions op = (PosBill2.POSoptions)Call(NewBill(), "ReadPOSconfig", t);

            Assert.True(op.m_CanDeleteItem);
            Assert.True(op.m_CanReturnInvoice);
            Assert.False(op.m_CanAddCustomer);
            Assert.Equal(cash, op.m_CashAcc);
            Assert.Equal(BillTypeCard.PriceType.Price2, op.m_DefPriceForSales);
            Assert.Equal(11, op.m_PhoneNumberLength);
            Assert.Equal("Receipts", op.m_PrinterName);
        }

        [Fact]
        public void QuantityDialogGivesTheQuantityAndOnlyAUnitTheMaterialHas()
        {
            // The material has a second unit (12 per box) and no third unit.
            ItemRowInfo ir = new ItemRowInfo { unity = 1, Unit1Name = "piece", Unit2Name = "box", Unit2Fact = 12, Unit3Name = "", Unit3Fact = 0 };
            SelectUnit s = new SelectUnit(ir, 2, true);
            RadioButton[] units = Get<RadioButton[]>(s, "unitRadio");
            Get<TextBox>(s, "qtyTextBox").Text = "5";
            // Choosing index 2, the third unit, which the material lacks, gives m_NewUnit 1.
            // Choosing index 1 then gives 2.
            units[2].Checked = true;
            Call(s, "okBtn_Click", s, EventArgs.Empty);
            Assert.Equal(DialogResult.OK, s.DialogResult);
            Assert.Equal(5, s.m_returnedValue);
            Assert.Equal(1, s.m_NewUnit);

            units[1].Checked = true;
            Call(s, "okBtn_Click", s, EventArgs.Empty);
            Assert.Equal(2, s.m_NewUnit);
        }

        [Fact]
        public void PaymentWritesTheBillDiscountAndTheCashNetTotal()
        {
            PosBill2 bill = NewBill();
            // With 2 × 10 plus 15% VAT the bill is 23, and AutoFillCashValue puts 23 in the paid
            // box.
            AddLine(bill, 0, Guid.NewGuid(), 2, 10, 0.15);
            bill.m_POSoptions.m_CanChangeBillDisc = true;
            bill.m_POSoptions.AutoFillCashValue = true;
            Payment p = new Payment(bill);
            Assert.False(Get<RadioButton>(p, "creditRadio").Enabled);
            Assert.Equal("23", Get<TextBox>(p, "paidTextBox").Text);

            // A discount of 3 makes the net total 20, and paying 50 leaves 30 in change. Pay type
            // 0 is expected because credit is disabled.
            Get<TextBox>(p, "discTextBox").Text = "3";
            Get<TextBox>(p, "paidTextBox").Text = "50";
            Call(p, "saveAndPrintBtn_Click", p, EventArgs.Empty);

            PosBill2.Bill_Ext_Struct s = bill.m_Bill_Ext_Struct;
            Assert.Equal(DialogResult.OK, p.DialogResult);
            Assert.True(p.printAfterSaveSave);
            Assert.Equal(3, s.m_DiscaVal);
            Assert.Equal(0, s.m_PayType);
            Assert.Equal(20, s.m_BillEndTotal, 6);
            Assert.Equal(StsticValue.GetPriceFormates(30), Get<Label>(p, "changeLabel").Text);
        }
    }
}
