/*
 * Builds a simplified e-invoice through ZATCA.GenerateXMLOfDoc from in-memory tables and checks
 * the UBL XML it returns using LINQ to XML. BuildXml supplies four inputs: the bill header row, an
 * empty BillItem table, the ZATCADoc row (type, style, reference, counter and previous hash) and
 * the bill type's VAT rate. Each test parses the returned string and reads elements through the
 * Cbc and Cac namespaces, which come from ZATCA itself. Further tests read the QR back out of a
 * signed document and check the unit code list.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using AccDataAccess;
using Xunit;

namespace Tests
{
    public class ZatcaTests
    {
        /// <summary>
        /// Taking the namespaces from ZATCA keeps these lookups in step with the names the
        /// generator writes.
        /// </summary>
        static readonly XNamespace Cbc = ZATCA.cbc, Cac = ZATCA.cac;

        // A simplified document without item rows: the only parts of GenUBLInvoice that need no
        // database (standard documents read the customer, every item row reads its material).
        static string BuildXml(string docStyle, string docReference)
        {
            DataSet bill = new DataSet();
            DataTable billTbl = bill.Tables.Add("Bill");
            billTbl.Columns.Add("GUID", typeof(Guid));
            billTbl.Columns.Add("Number", typeof(int));
            billTbl.Columns.Add("Date", typeof(DateTime));
            foreach (string col in new[] { "Total", "TotalDisc", "TotalExtra", "ItemsDisc", "ItemsExtra" })
                billTbl.Columns.Add(col, typeof(double));
            // Values by column: Total 1000, TotalDisc 50, TotalExtra 20, ItemsDisc 50, ItemsExtra
            // 10. Every monetary total asserted below derives from these.
            billTbl.Rows.Add(Guid.NewGuid(), 17, new DateTime(2024, 3, 5, 14, 30, 0), 1000.0, 50.0, 20.0, 50.0, 10.0);
            // BillItem stays empty so that no item row triggers a material lookup.
            bill.Tables.Add("BillItem");

            DataTable zatcaTbl = new DataTable("ZATCADoc");
            zatcaTbl.Columns.Add("DocType", typeof(string));
            zatcaTbl.Columns.Add("DocStyle", typeof(string));
            zatcaTbl.Columns.Add("InvDocReference", typeof(string));
            zatcaTbl.Columns.Add("ICV", typeof(long));
            zatcaTbl.Columns.Add("PIH", typeof(string));
            // ICV 42 and PIH "cGlo" reappear in the first and second AdditionalDocumentReference,
            // which carry the invoice chain.
            DataRow zatcaRow = zatcaTbl.Rows.Add("Simplified", docStyle, docReference, 42L, "cGlo");

            DataTable typeTbl = new DataTable("BillType");
            typeTbl.Columns.Add("VATPercent", typeof(double));
            DataRow typeRow = typeTbl.Rows.Add(0.15);

            EInvConf conf = new EInvConf() { issuer_Name = "Seller", issuer_ID = "310000000000003", IdentificationNumber = "1010" };
            return ZATCA.GenerateXMLOfDoc(bill, zatcaRow, typeRow, new POSEInvConf(), conf);
        }

        /// <summary>
        /// Parsing with the invariant culture reads the decimal point the same way whatever the
        /// machine's locale.
        /// </summary>
        static decimal Amount(XElement parent, string name) => decimal.Parse(parent.Element(Cbc + name).Value, System.Globalization.CultureInfo.InvariantCulture);

        [Fact]
        public void SimplifiedInvoiceXmlCarriesTheBillTotalsAndChain()
        {
            string xml = BuildXml("Invoice", "");
            Assert.Contains("encoding=\"utf-8\"", xml);
            XElement inv = XDocument.Parse(xml).Root;

            Assert.Equal(XName.Get("Invoice", "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2"), inv.Name);
            Assert.Equal("17", inv.Element(Cbc + "ID").Value);
            Assert.Equal("2024-03-05", inv.Element(Cbc + "IssueDate").Value);
            Assert.Equal("14:30:00", inv.Element(Cbc + "IssueTime").Value);
            Assert.Equal("0200000", (string)inv.Element(Cbc + "InvoiceTypeCode").Attribute("name"));
            Assert.Null(inv.Element(Cac + "Delivery"));
            // No customer record is read for a simplified document, so the buyer is named "Cash
            // Cust".
            Assert.Equal("Cash Cust", inv.Descendants(Cac + "AccountingCustomerParty").Descendants(Cbc + "RegistrationName").Single().Value);

            var refs = inv.Elements(Cac + "AdditionalDocumentReference").ToList();
            Assert.Equal("42", refs[0].Element(Cbc + "UUID").Value);
            XElement pih = refs[1].Element(Cac + "Attachment").Element(Cbc + "EmbeddedDocumentBinaryObject");
            Assert.Equal("cGlo", pih.Value);
            Assert.Equal("text/plain", (string)pih.Attribute("mimeCode"));

            // Total 1000 less item discounts 50 is 950; less the bill discount 50 is taxed at 15%.
            XElement lmt = inv.Element(Cac + "LegalMonetaryTotal");
            Assert.Equal(950m, Amount(lmt, "LineExtensionAmount"));
            // 950 less the bill discount of 50 gives 900. Neither TotalExtra 20 nor ItemsExtra 10
            // changes these amounts.
            Assert.Equal(900m, Amount(lmt, "TaxExclusiveAmount"));
            // 900 plus 15% tax of 135 gives 1035, and PayableAmount equals it.
            Assert.Equal(1035m, Amount(lmt, "TaxInclusiveAmount"));
            Assert.Equal(1035m, Amount(lmt, "PayableAmount"));
            Assert.Equal("SAR", (string)lmt.Element(Cbc + "PayableAmount").Attribute("currencyID"));
            var taxTotals = inv.Elements(Cac + "TaxTotal").ToList();
            // Two TaxTotal elements are written. Only the second carries the TaxSubtotal with the
            // 135 and the 15 percent rate.
            Assert.Equal(2, taxTotals.Count);
            Assert.Equal(135m, Amount(taxTotals[1].Element(Cac + "TaxSubtotal"), "TaxAmount"));
            Assert.Equal(15m, Amount(taxTotals[1].Descendants(Cac + "TaxCategory").Single(), "Percent"));
        }

        /// <summary>
        /// Columns: DocStyle, InvDocReference, expected InvoiceTypeCode, expected BillingReference
        /// ID; null means the element is absent. A CreditNote with an empty reference gets the
        /// literal "Refrence:". A DebitNote uses its reference as given. An unknown style writes no
        /// type code.
        /// </summary>
        [Theory]
        [InlineData("Invoice", "", "388", null)]
        [InlineData("CreditNote", "", "381", "Refrence:")]
        [InlineData("DebitNote", "INV-9", "383", "INV-9")]
        [InlineData("Other", "", null, null)]
        public void DocStyleSetsTypeCodeAndNotesReferToTheirInvoice(string docStyle, string docRef, string typeCode, string billingRef)
        {
            XElement inv = XDocument.Parse(BuildXml(docStyle, docRef)).Root;
            Assert.Equal(typeCode, (string)inv.Element(Cbc + "InvoiceTypeCode"));
            // The null-conditional makes a missing BillingReference compare as null. Single throws
            // if the reference holds more than one ID.
            Assert.Equal(billingRef, (string)inv.Element(Cac + "BillingReference")?.Descendants(Cbc + "ID").Single());
        }

        [Fact]
        public void QrIsReadBackFromTheSignedXml()
        {
            XDocument doc = XDocument.Parse(BuildXml("Invoice", ""));
            // Before signing there is no QR reference, and the reader returns an empty string
            // rather than null.
            Assert.Equal("", ZATCA.GetQRCodeFromZATCASignXml(doc.ToString()));

            // The signing step adds the QR as one more document reference.
            doc.Root.Elements(Cac + "AdditionalDocumentReference").Last().AddAfterSelf(
                new XElement(Cac + "AdditionalDocumentReference",
                    new XElement(Cbc + "ID", "QR"),
                    new XElement(Cac + "Attachment",
                        new XElement(Cbc + "EmbeddedDocumentBinaryObject", new XAttribute("mimeCode", "text/plain"), "AQZTZWxsZXI="))));
            // The reader returns the embedded text of the added reference exactly as stored,
            // without decoding it.
            Assert.Equal("AQZTZWxsZXI=", ZATCA.GetQRCodeFromZATCASignXml(doc.ToString()));
        }

        [Fact]
        public void UnitsListHoldsThePieceUnit()
        {
            // Single throws unless GetUnits lists exactly one unit.
            var unit = ZATCA.ZATCACodes.GetUnits().units.Single();
            Assert.Equal("PCE", unit.code);
            Assert.Equal("PCE ( PCE )", unit.desc_en);
        }
    }
}
