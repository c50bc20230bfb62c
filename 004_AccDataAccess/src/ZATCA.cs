/*
 * Builds, stores and tracks UBL XML e-invoice documents for sales bills through a ZATCADoc table.
 * GenUBLInvoice maps a bill DataSet, a ZATCADoc row (DocType, DocStyle, InvDocReference, ICV, PIH)
 * and the issuer settings into an Invoice object. GenerateXMLOfDoc then serializes that object
 * with the cbc, cac and ext prefixes. SetXML writes the XML, signed XML, QR and hash back onto the
 * row, and GetPIH reads the newest stored hash for a POS. GetDocReady_To_Reporing_Clearance lists
 * rows whose DocState is still null, and the SetZATCADocState methods and ZatcaDocAction_Insert
 * record the outcome of each submission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataAccess;
using System.Data.SqlClient;
using System.Data;

using Newtonsoft.Json;
using AccDataAccess.UBL;

using System.IO;
using System.Xml.Serialization;
using System.Xml.Linq;
namespace AccDataAccess
{
    /// <summary>
    /// Each database method builds its own SqlCommand or SqlDataAdapter on the connection from
    /// GetConnection and rethrows any SqlException to its caller.
    /// </summary>
    public class ZATCA:BaseClass
    {


        /// <summary>
        /// GenUBLInvoice makes the same split from the row's DocType string, where only the exact
        /// value "Standard" selects the standard path.
        /// </summary>
        public enum DocType
        {
            StandardInvoice,
            SimplifiedInvoice
        }

        /// <summary>
        /// GenUBLInvoice matches the DocStyle string from the row: Invoice gives type code 388,
        /// DebitNote gives 383 and CreditNote gives 381, and both note styles also get a billing
        /// reference.
        /// </summary>
        public enum DocStyle
        {
            Invoice,
            DebitNote,
            CreditNote
        }



        /// <summary>
        /// These URIs are registered under the cbc, cac and ext prefixes when the invoice is
        /// serialized. GetQRCodeFromZATCASignXml looks the same prefixes up again on the root of
        /// the signed document.
        /// </summary>
        public const string cbc = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";
        public const string cac = "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2";
        public const string ext = "urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2";


        public class ZATCACodes
        {

            public class Unit
            {
                public string code { get; set; }
                public string desc_en{ get; set; }
                public string desc_ar { get; set; }
            }


            public class ZATCAUnits
            {
                public List<Unit> units { get; set; }
            }


            /// <summary>
            /// Deserializes the embedded JSON into a new ZATCAUnits on every call. The list holds a
            /// single entry, PCE, which is also the code GenUBLInvoice falls back to when a
            /// material's unit name is empty.
            /// </summary>
            public static ZATCAUnits GetUnits()
            {
                ZATCAUnits unit = new ZATCAUnits();

                 string jsonUnit = string.Concat(
              @"
              {
                ""units"": [
                    {
	                    ""code"":""PCE"",
	                    ""desc_en"": ""PCE ( PCE )"",
	                    ""desc_ar"": """"
                    }
                    ]
              }
              "
              );

                var dataUnit=(ZATCAUnits)JsonConvert.DeserializeObject(jsonUnit, typeof(ZATCAUnits));
                return dataUnit;
            }



        }

        /// <summary>
        /// Runs prcZatcaDoc_GenerateNewRow and returns the first row it produces. From the
        /// arguments, only the bill GUID, the reference GUID and the reference text are sent to the
        /// procedure.
        /// </summary>
        public static DataRow GenerateZATCANewDocRow(
            DataSet dataSet,
            Guid m_CurBillGUID, 
            DataRow typeRow, 
            DocType docType, 
                DocStyle docStyle, 
            DataRow baseSalesBillRow, 
            Guid referenceGUID, string docReference, Guid posGUID )
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            Guid NewGuid = Guid.NewGuid();
            try
            {
                cmd.CommandText = "prcZatcaDoc_GenerateNewRow";
                cmd.Parameters.Clear();
                // Branch and POS are taken from the global ExtendedBaseClass.g_BranchInfo, not
                // from the posGUID argument.
                cmd.Parameters.Add(new SqlParameter("@BranchGUID", ExtendedBaseClass.g_BranchInfo.m_BranchGUID));
                cmd.Parameters.Add(new SqlParameter("@posGUID", ExtendedBaseClass.g_BranchInfo.m_posGUID));
                cmd.Parameters.Add(new SqlParameter("@BillGUID", m_CurBillGUID));
                cmd.Parameters.Add(new SqlParameter("@DocRefGUID", referenceGUID));
                cmd.Parameters.Add(new SqlParameter("@InvDocReference", docReference));

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable PeriodTable = new DataTable();
                da.Fill(PeriodTable);
                // If the procedure returns no rows, Rows[0] throws IndexOutOfRangeException rather
                // than returning null.
                return PeriodTable.Rows[0];

            }
            catch (SqlException ex)
            {
                throw (ex);
            }
        }



        /// <summary>
        /// Returned by GetPIH when a POS has no ZATCADoc rows yet, so the first document of a POS
        /// still gets a PIH value.
        /// </summary>
        static string FirstPIH = "NWZlY2ViNjZmZmM4NmYzOGQ5NTI3ODZjNmQ2OTZjNzljMmRiYzIzOWRkNGU5MWI0NjcyOWQ3M2EyN2ZiNTdlOQ==";

        /// <summary>
        /// Returns the HASH256 of this POS's ZATCADoc row with the highest Number. For example,
        /// rows numbered 1 to 7 give the hash stored on row 7, and no rows gives FirstPIH.
        /// </summary>
        public static string GetPIH(Guid m_posGUID)
        {

            DataTable zatcaTable = new DataTable("ZATCADoc");
            SqlDataAdapter zatcaDocDA = new SqlDataAdapter("", (SqlConnection)GetConnection());
            zatcaDocDA.SelectCommand.CommandType = CommandType.Text;
            zatcaDocDA.SelectCommand.CommandText = "select top 1 * from ZATCADoc where POSGUID = @POSGUID order by Number Desc";
            zatcaDocDA.SelectCommand.Parameters.Add(new SqlParameter("@POSGUID", m_posGUID));

            try
            {
                zatcaDocDA.Fill(zatcaTable);
                if (zatcaTable.Rows.Count > 0)
                {
                    // The cast requires HASH256 to be filled on that newest row; a DBNull there
                    // throws InvalidCastException.
                    return (string)zatcaTable.Rows[0]["HASH256"];
                }
                else
                {
                    return FirstPIH;
                }

            }
            catch (SqlException ex)
            {
                throw (ex);
            }

           
        }

        /// <summary>
        /// Copies the four generated values from zatcaRow onto the ZATCADoc row with the same GUID.
        /// It then returns that row as re-read by the batch's closing SELECT, so the caller gets
        /// the stored state. All five columns read from zatcaRow must hold non-null values of the
        /// cast types.
        /// </summary>
        public static DataRow SetXML(DataRow zatcaRow)
        {
            string zatcaDocText = @"
Update ZATCADoc
set
    HASH256 = @HASH256,
    QRCode = @QRCode,
    XMLDoc = @XMLDoc,
    XMLSignDoc = @XMLSignDoc
WHERE
    GUID = @RowGUID

select * from ZatcaDoc WHERE GUID = @RowGUID
";

            SqlCommand cmd = new SqlCommand(zatcaDocText, (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            Guid NewGuid = Guid.NewGuid();
            try
            {
                cmd.CommandText = zatcaDocText;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@RowGUID", (Guid)zatcaRow["GUID"]);
                cmd.Parameters.AddWithValue("@XMLDoc", (string)zatcaRow["XMLDoc"]);
                cmd.Parameters.AddWithValue("@XMLSignDoc", (string)zatcaRow["XMLSignDoc"]);
                cmd.Parameters.AddWithValue("@QRCode", (string)zatcaRow["QRCode"]);
                cmd.Parameters.AddWithValue("@HASH256", (string)zatcaRow["HASH256"]);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable PeriodTable = new DataTable();
                da.Fill(PeriodTable);
                // The UPDATE yields no result set, so the adapter fills from the SELECT alone. An
                // unmatched GUID leaves the table empty, and Rows[0] then throws.
                return PeriodTable.Rows[0];

            }
            catch (SqlException ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// StringWriter reports UTF-16 by default, and XmlSerializer copies the writer's encoding
        /// into the XML declaration. Overriding Encoding makes the declaration say utf-8 instead.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }
 
        /// <summary>
        /// Builds the Invoice through GenUBLInvoice and returns it serialized as one XML string.
        /// </summary>
        public static string GenerateXMLOfDoc(
            DataSet bill, 
            DataRow zatcaDocRow,
            DataRow billTypeRow,
            POSEInvConf posConf,
            EInvConf m_eInvConf
            )
        {
            AccDataAccess.UBL.Invoice invoice = GenUBLInvoice(bill,zatcaDocRow,billTypeRow, posConf,m_eInvConf);


            XmlSerializer serializer = new XmlSerializer(typeof(AccDataAccess.UBL.Invoice));
            // Registering the prefixes makes the serializer write cbc:, cac: and ext: element
            // names instead of generated prefixes.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            //PUBLIC	"urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2"   "UBL-CommonBasicComponents-2.1.xsd"
            ns.Add("cbc", ZATCA.cbc);
            //PUBLIC	"urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2"  "UBL-	CommonAggregateComponents-2.1.xsd"
            ns.Add("cac", ZATCA.cac);
            //PUBLIC	"urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2"  "UBL-	CommonExtensionComponents-2.1.xsd"
            ns.Add("ext", ZATCA.ext);

            string xmlResult = "";
            using (Utf8StringWriter writer = new Utf8StringWriter())
            {
                serializer.Serialize(writer, invoice, ns);

                xmlResult = writer.ToString();
            }
            

            return xmlResult;
        }

        /// <summary>
        /// Maps the bill, its items, the ZATCADoc row and the issuer settings in eInvConf into an
        /// Invoice. Document-level totals come from the bill row's stored totals, while each line's
        /// amounts are recomputed from that line's price, quantity and discount. The two sides are
        /// therefore not derived from each other.
        /// </summary>
        public static Invoice GenUBLInvoice(
            DataSet bill, 
            DataRow zatcaDocRow, 
            DataRow billTypeRow,
            POSEInvConf posConf,
            EInvConf eInvConf)
        {

            // The DataSet must contain tables named Bill and BillItem; only the first Bill row is
            // read.
            DataRow billRow = bill.Tables["Bill"].Rows[0];

            // VATPercent is multiplied by 100 and later divided by 100 in each VAT amount. For
            // example, a stored 0.15 becomes a rate of 15, and the VAT is amount × 15 / 100.
            double vatPercentVal = (double)billTypeRow["VATPercent"];
            double total = (double)billRow["Total"];
            double totalDisc = (double)billRow["TotalDisc"];
            double totalExtra = (double)billRow["TotalExtra"];
            double itemsDisc = (double)billRow["ItemsDisc"];
            double itemsExtra = (double)billRow["ItemsExtra"];

            
                double vatPercent = vatPercentVal * 100;

            // Example: Total 1000, ItemsDisc 50 and TotalDisc 100 at rate 15 give netTotal 950, a
            // taxable amount of 850, vatAmount 127.5 and payableTotal 977.5. Item discounts are
            // removed before the line total, while TotalDisc becomes the bill-level allowance.
            double netTotal = total - itemsDisc;
            double billDisc = totalDisc;
            double vatAmount = (netTotal - billDisc) * vatPercent / 100.0;
            double payableTotal = netTotal - billDisc + vatAmount;

            //  The InvoiceTypeCode element shall contain two (2) integer characters (on the left) and seven (7) integer characters (on the right)
            // used to identify the invoice type. 
            //    -The first two characters used to identify  the invoice type based on the used 
            // invoice transaction type (i.e. the third character of the “KSA_2” BT)  

            //    -The seven other character are used to identify the invoice (payment) calculation method (Cash, Credit, Bank Account, …), 
            // as well as the Tax calculation method. 
            // Example:
            //<cbc:InvoiceTypeCode name="0100000">380</cbc:InvoiceTypeCode>
            //Where 380 is invoice type code & 0100000 is the invoice transaction Code as per the scheme ID 
            
            string billCurrency = "SAR";

            // These columns, and the bill's Number, Date and GUID, are unboxed directly, so a
            // DBNull in any of them throws InvalidCastException. ICV must be a 64-bit integer
            // column for the Int64 unboxing to succeed.
            string docType = (string)zatcaDocRow["DocType"];
            string docStyle = (string)zatcaDocRow["DocStyle"];
            string docRefrence = (string)zatcaDocRow["InvDocReference"];
            // An empty reference is replaced by a fixed text, so the BillingReference ID of a
            // credit or debit note is not left empty.
            if (docRefrence=="")
            {
                docRefrence = "Refrence:";
            }

            string invoiceID = ((int)billRow["Number"]).ToString();
            DateTime billDate = (DateTime)billRow["Date"];
            string zatcaICV = ((Int64)zatcaDocRow["ICV"]).ToString();
            string zatcaPIH = (string)zatcaDocRow["PIH"];


            AccDataAccess.UBL.Invoice invoice = new AccDataAccess.UBL.Invoice();
            invoice.ProfileID = "reporting:1.0";

            invoice.ID = new AccDataAccess.UBL.ID() { Value = invoiceID };
            // The invoice UUID is the bill GUID, which is also the value
            // GetDocReady_To_Reporing_Clearance joins ZATCADoc.UUID on.
            invoice.UUID = ((Guid)billRow["GUID"]).ToString();
            invoice.IssueDate = billDate.ToString("yyyy-MM-dd");
            invoice.IssueTime = billDate.ToString("HH:mm:ss");

            // Any DocType other than "Standard" gets the 0200000 transaction code. The same string
            // test also decides the buyer lookup and the Delivery element further down.
            string transCode = "0100000";
            if (docType != "Standard")
            {
                transCode = "0200000";
            }

            // Each DocStyle string sets its own type code. A value that matches none of the three
            // leaves InvoiceTypeCode unset.
            if (docStyle=="Invoice")
            {
                invoice.InvoiceTypeCode = new InvoiceTypeCode() { name = transCode, Value = 388 };
            }
            if (docStyle == "CreditNote")
            {
                invoice.InvoiceTypeCode = new InvoiceTypeCode() { name = transCode, Value = 381 };
                invoice.BillingReference = new BillingReference()
                {
                    InvoiceDocumentReference = new BillingReferenceInvoiceDocumentReference()
                    {
                        ID = new AccDataAccess.UBL.ID()
                        {
                            Value = docRefrence
                        }
                    }
                }; 
            }
            if (docStyle == "DebitNote")
            {
                invoice.InvoiceTypeCode = new InvoiceTypeCode() { name = transCode, Value = 383 };
                invoice.BillingReference = new BillingReference()
                {
                    InvoiceDocumentReference = new BillingReferenceInvoiceDocumentReference()
                    {
                        ID = new AccDataAccess.UBL.ID()
                        {
                            Value = docRefrence
                        }
                    }
                };
            }

            invoice.DocumentCurrencyCode = billCurrency;
            invoice.TaxCurrencyCode = billCurrency;

            // The ICV is sent as the UUID of a reference with ID "ICV", and the previous hash as
            // the embedded plain text of a reference with ID "PIH". GetQRCodeFromZATCASignXml
            // searches the same AdditionalDocumentReference elements for ID "QR".
            invoice.AdditionalDocumentReference = new AdditionalDocumentReference[] {
                new AdditionalDocumentReference()
                {
                    ID = new AccDataAccess.UBL.ID() { Value = "ICV" },
                    UUID = zatcaICV,
                },
                
                new AdditionalDocumentReference()
                {
                    ID = new AccDataAccess.UBL.ID() { Value = "PIH" },
                    Attachment = new AdditionalDocumentReferenceAttachment()
                    {
                        EmbeddedDocumentBinaryObject = new EmbeddedDocumentBinaryObject()
                        {
                            mimeCode="text/plain",
                            Value = zatcaPIH,
                        }
                    }
                }
            };

           


            // All seller data comes from eInvConf, with the registration number tagged by scheme
            // CRN and the VAT number placed in PartyTaxScheme.
            invoice.AccountingSupplierParty = new AccountingSupplierParty()
            {
                Party = new AccountingSupplierPartyParty()
                {
                    PartyIdentification = new AccountingSupplierPartyPartyPartyIdentification()
                    {
                        ID = new AccDataAccess.UBL.ID()
                        {
                            schemeID = "CRN",
                            Value = eInvConf.IdentificationNumber,
                        },
                    },

                    PartyLegalEntity = new AccountingSupplierPartyPartyPartyLegalEntity()
                    {
                        RegistrationName = eInvConf.issuer_Name,
                    },

                    PostalAddress = new AccountingSupplierPartyPartyPostalAddress()
                    {
                        Country = new AccountingSupplierPartyPartyPostalAddressCountry()
                        {
                            //SA
                            IdentificationCode = eInvConf.issuer_Address_country
                        },
                        CityName = eInvConf.issuer_Address_regionCity,
                        StreetName = eInvConf.issuer_Address_street, 
                        PostalZone = eInvConf.issuer_Address_postalCode,
                        BuildingNumber = eInvConf.issuer_Address_buildingNumber,
                        CitySubdivisionName=eInvConf.issuer_Address_CitySubdivisionName,
                        District = eInvConf.issuer_Address_District
                    },
                    
                    PartyTaxScheme = new AccountingSupplierPartyPartyPartyTaxScheme()
                    {
                        CompanyID=eInvConf.issuer_ID,
                        TaxScheme = new AccountingSupplierPartyPartyPartyTaxSchemeTaxScheme()
                        {
                            ID=new AccDataAccess.UBL.ID() { Value="VAT" }
                        }
                    }

                }
            };

            // These buyer placeholders are used as they are for non-standard documents. A standard
            // document replaces every one of them with values from its Customer row.
            string cusName = "Cash Cust";
            string CusCountry = "";
            string CusCity = "";
            string CusStreet = "";
            string CusPostalCode = "00000";
            string CusBuildingNumber = "0000";
            string CusLandMark = "";
            string CusArea = "";
            string CusVATNumber = "300000000000003";


            if (docType == "Standard")
            {
                // GetRec must return a row for the bill's CustGUID, or Rows[0] throws. Name,
                // Country, City, Street and VATNumber must be non-null. A null PostalCode,
                // BuildingNumber, LandMark or Area becomes an empty string, not the placeholder
                // set above.
                Guid custGUID = (Guid)billRow["CustGUID"];
                DataRow custRow = DataAccess.DbTools.GetRec("Customer", custGUID).Tables[0].Rows[0];

                cusName = (string)custRow["Name"];
                CusCountry = (string)custRow["Country"];
                CusCity = (string)custRow["City"];
                CusStreet = (string)custRow["Street"];

                CusPostalCode = custRow.IsNull("PostalCode")?"":(string)custRow["PostalCode"];
                CusBuildingNumber = custRow.IsNull("BuildingNumber") ? "" : (string)custRow["BuildingNumber"];
                CusLandMark = custRow.IsNull("LandMark") ? "" : (string)custRow["LandMark"];
                CusArea = custRow.IsNull("Area") ? "" : (string)custRow["Area"];
                CusVATNumber = (string)custRow["VATNumber"];
            }


            // The buyer country is written as SA. LandMark fills District and Area fills
            // CitySubdivisionName.
            invoice.AccountingCustomerParty = new AccountingCustomerParty()
            {
                Party = new AccountingCustomerPartyParty()
                {
                    PartyLegalEntity = new AccountingCustomerPartyPartyPartyLegalEntity()
                    {
                        RegistrationName = cusName
                    },
                    PostalAddress = new AccountingCustomerPartyPartyPostalAddress()
                    {
                        Country = new AccountingCustomerPartyPartyPostalAddressCountry()
                        {
                            IdentificationCode = "SA"
                        },
                        CityName = CusCity,
                        StreetName = CusStreet,
                        PostalZone = CusPostalCode,
                        BuildingNumber = CusBuildingNumber,
                        District = CusLandMark,
                        CitySubdivisionName = CusArea 
                    },

                    PartyTaxScheme = new AccountingCustomerPartyPartyPartyTaxScheme()
                    {
                        CompanyID=CusVATNumber,

                        TaxScheme = new AccountingCustomerPartyPartyPartyTaxSchemeTaxScheme()
                        {
                            ID = new  AccDataAccess.UBL.ID() { Value = "VAT" }
                        }
                    }
                }
            };

            // Only standard documents get a Delivery element, dated with the bill's date.
            if (docType == "Standard")
                invoice.Delivery = new Delivery()
                {
                    ActualDeliveryDate = billDate.ToString("yyyy-MM-dd"),
                };


            // The payment means code and its note are constants, not values read from the bill.
            invoice.PaymentMeans = new PaymentMeans()
            {
                //30 credit transfer
                PaymentMeansCode=30,
                InstructionNote="CANCELLATION_OR_TERMINATION",
            };

            // The document-level allowance is TotalDisc rounded to 2 places, placed in VAT
            // category S at the bill's rate. With the example figures it is 100.
            invoice.AllowanceCharge = new AllowanceCharge()
            {
                ChargeIndicator = false,
                AllowanceChargeReason = "discount",
                Amount = new Amount()
                {
                    currencyID = billCurrency,
                    Value = Math.Round((decimal)billDisc, 2)
                },
                TaxCategory = new AllowanceChargeTaxCategory()
                {
                    ID = new AccDataAccess.UBL.ID()
                    {
                        schemeID="UN/ECE 5305",
                        schemeAgencyID="6",
                        Value ="S"
                    },
                    Percent =Math.Round((decimal)vatPercent,2),
                    TaxScheme = new AllowanceChargeTaxCategoryTaxScheme()
                    {
                        ID = new AccDataAccess.UBL.ID()
                        {
                             schemeID="UN/ECE 5305",
                        schemeAgencyID="6",
                        Value = "VAT"
                        }
                    }
                }
            };


            // Both TaxTotal entries carry the same VAT amount. The first holds only the total, and
            // the second adds the taxable-amount breakdown (850 and 127.5 in the example).
            invoice.TaxTotal = new TaxTotal[2];

            invoice.TaxTotal[0] = new TaxTotal()
            {
                TaxAmount = new TaxAmount()
                {
                    Value = Math.Round((decimal)vatAmount, 2),
                    currencyID = billCurrency
                }
            };


            invoice.TaxTotal[1] = new TaxTotal()
            {
                TaxAmount = new TaxAmount()
                {
                    Value = Math.Round((decimal)vatAmount, 2),
                    currencyID = billCurrency
                },

                TaxSubtotal = new TaxTotalTaxSubtotal()
                {
                    TaxableAmount = new TaxableAmount()
                    {
                        Value = Math.Round((decimal)(netTotal-billDisc), 2),
                        currencyID = billCurrency
                    },

                    TaxAmount = new TaxAmount()
                    {
                        Value = Math.Round((decimal)vatAmount, 2),
                        currencyID = billCurrency
                    },
                    TaxCategory = new TaxTotalTaxSubtotalTaxCategory()
                    {
                        ID = new  AccDataAccess.UBL.ID()
                        {
                            schemeID = "UN/ECE 5305",
                            schemeAgencyID = "6",
                            Value= "S"
                        },

                        Percent = Math.Round((decimal)vatPercent, 2),
                        TaxScheme = new TaxTotalTaxSubtotalTaxCategoryTaxScheme()
                        {
                            ID = new  AccDataAccess.UBL.ID()
                            {
                                schemeID = "UN/ECE 5305",
                                schemeAgencyID = "6",
                                Value = "VAT"
                            }

                        }
                    }
                }
            };

            
            // With the example figures: LineExtensionAmount 950, TaxExclusiveAmount 850,
            // AllowanceTotalAmount 100 and PrepaidAmount 0. TaxInclusiveAmount adds the separately
            // rounded 950, minus 100, plus 127.5, giving 977.5, so it equals the sum of the values
            // written elsewhere. PayableAmount instead rounds the unrounded payableTotal as a
            // single value.
            invoice.LegalMonetaryTotal = new LegalMonetaryTotal()
            {
                LineExtensionAmount = new LineExtensionAmount()
                {
                    Value = Math.Round((decimal)netTotal, 2),
                    currencyID = billCurrency
                },
                TaxExclusiveAmount = new TaxExclusiveAmount()
                {
                    Value = Math.Round((decimal)(netTotal-billDisc), 2),
                    currencyID = billCurrency
                },

                TaxInclusiveAmount = new TaxInclusiveAmount()
                {
                    Value = Math.Round((decimal)netTotal, 2)
                        - Math.Round((decimal)billDisc, 2)
                        + Math.Round((decimal)vatAmount, 2),
                    currencyID = billCurrency
                },
                AllowanceTotalAmount = new AllowanceTotalAmount()
                {
                    Value = Math.Round((decimal)billDisc, 2),
                    currencyID = billCurrency
                },
                PrepaidAmount = new PrepaidAmount()
                {
                    Value = Math.Round((decimal)0.00, 2),
                    currencyID = billCurrency
                },

                PayableAmount = new PayableAmount()
                {
                    Value = Math.Round((decimal)payableTotal, 2),
                    currencyID = billCurrency
                }
            };

            // Each BillItem row becomes one InvoiceLine, in the table's row order, with IDs
            // starting at 1. An empty table gives an empty array.
            DataTable billItemsTable = bill.Tables["BillItem"];

            invoice.InvoiceLine = new InvoiceLine[billItemsTable.Rows.Count];
            int counter = 0;
            foreach (DataRow billItemRow in billItemsTable.Rows)
            {

                // Each line loads its Material row by MatGUID. Name and Unit1 must be non-null,
                // and so must Unit2Val and Unit2, or Unit3Val and Unit3, when those units are
                // selected.
                DataRow matRow = DataAccess.DbTools.GetRecDataRow("Material", (Guid)billItemRow["MatGUID"]);
                string matName = (string)matRow["Name"];
                double unit2Fact = 1;
                string unit1Name = (string)matRow["Unit1"];
                if (unit1Name == "")
                {
                    unit1Name = "PCE";
                }

                string addUnitName = (string)matRow["Unit1"];

                // Unit is stored as a double and truncated. A value of 2 picks Unit2 and Unit2Val,
                // 3 picks Unit3 and Unit3Val, and any other value keeps factor 1 with the Unit1
                // name. An empty resulting name falls back to PCE.
                int unitType = (int)((double)billItemRow["Unit"]);

                if (unitType == 2)
                {
                    unit2Fact = (double)matRow["Unit2Val"];
                    addUnitName = (string)matRow["Unit2"];
                }
                if (unitType == 3)
                {
                    unit2Fact = (double)matRow["Unit3Val"];
                    addUnitName = (string)matRow["Unit3"];
                }
                if (addUnitName == "")
                {
                    addUnitName = "PCE";
                }

                // Dividing by the factor and multiplying back leaves itemQty equal to Qty up to
                // floating-point rounding, so InvoicedQuantity carries Qty itself. The net amount
                // prices Qty divided by the factor: Qty 24, factor 12, Price 30 and Disc 5 give 30
                // × 2 − 5 = 55. A zero factor produces non-finite doubles, and the later decimal
                // casts then throw OverflowException.
                double qtyInInvoicedQuantityUnit = (double)billItemRow["Qty"] / unit2Fact;
                double itemPrice = (double)billItemRow["Price"];
                double itemQty = qtyInInvoicedQuantityUnit * unit2Fact;
                double itemDisc = (double)billItemRow["Disc"];

                double itemNetAmount = ((itemPrice * (itemQty / unit2Fact)) - itemDisc);
                // Lines reuse the bill type's rate, so 15 in the example gives a line VAT of 55 ×
                // 15 / 100 = 8.25.
                double itemVatPercent = vatPercent;
                double itemVatAmount = (itemNetAmount* itemVatPercent/100.0);


                invoice.InvoiceLine[counter] = new InvoiceLine();
                AccDataAccess.UBL.InvoiceLine invoiceLine = invoice.InvoiceLine[counter];

                invoiceLine.ID = new AccDataAccess.UBL.ID() { Value = (counter + 1).ToString() };


                
                invoiceLine.Item = new InvoiceLineItem()
                {
                    Name = matName,
                    ClassifiedTaxCategory = new InvoiceLineItemClassifiedTaxCategory()
                    {
                        ID = new AccDataAccess.UBL.ID()
                        {
                            Value = "S"
                        },
                        Percent=Math.Round((decimal)itemVatPercent,2),
                        TaxScheme = new InvoiceLineItemClassifiedTaxCategoryTaxScheme()
                        {
                            ID = new AccDataAccess.UBL.ID()
                            {
                                Value = "VAT"
                            }
                        }
                    }
                };


                // Quantity keeps 5 decimal places, while every money amount is rounded to 2.
                invoiceLine.InvoicedQuantity = new InvoicedQuantity()
                {
                    Value = Math.Round((decimal)itemQty, 5),
                    unitCode = addUnitName
                };

                // BaseQuantity pairs the Unit1 name with the selected unit's factor: 12 for the
                // Unit2 line in the example, and 1 for a Unit1 line.
                invoiceLine.Price = new InvoiceLinePrice()
                {
                    PriceAmount = new PriceAmount()
                    {
                        Value = Math.Round((decimal)itemPrice, 2),
                        currencyID = billCurrency
                    },
                    BaseQuantity = new BaseQuantity()
                    {
                        unitCode = unit1Name,
                        Value = (decimal)unit2Fact,
                    }
                };

                // The line allowance is the item's own Disc, which is already subtracted inside
                // itemNetAmount.
                invoiceLine.AllowanceCharge = new InvoiceLineAllowanceCharge()
                {
                    ChargeIndicator = false,
                    AllowanceChargeReason = "discount",
                    Amount = new Amount()
                    {
                        currencyID = billCurrency,
                        Value = Math.Round((decimal)itemDisc, 2)
                    }
                };
                invoiceLine.LineExtensionAmount = new LineExtensionAmount()
                {
                    Value = Math.Round((decimal)itemNetAmount, 2),
                    currencyID = billCurrency
                };
               
                // RoundingAmount is the line's rounded net plus its rounded VAT: 55 + 8.25 = 63.25
                // in the example.
                invoiceLine.TaxTotal = new InvoiceLineTaxTotal()
                {
                    TaxAmount = new TaxAmount()
                    {
                        Value = Math.Round((decimal)itemVatAmount, 2),
                        currencyID = billCurrency
                    },
                    RoundingAmount = new RoundingAmount()
                    {
                        Value = Math.Round((Math.Round((decimal)itemNetAmount, 2)
                        + Math.Round((decimal)itemVatAmount, 2)), 2),
                        currencyID = billCurrency
                    }
                };

                invoice.InvoiceLine[counter] = invoiceLine;

                counter++;
            }



            return invoice;
        }












        /// <summary>
        /// Parses the signed XML and returns the value of the first child node of the Attachment
        /// under the first AdditionalDocumentReference whose cbc:ID is QR. It returns an empty
        /// string when there is no such reference. Namespaces are resolved from the root element's
        /// prefix declarations, so the root must declare cac and cbc.
        /// </summary>
        public static string GetQRCodeFromZATCASignXml(string signXmlContent)
        {
            // Load xml
            var doc = XDocument.Parse(signXmlContent);

            var xNsExt = doc.Root.GetNamespaceOfPrefix("ext");
            var xNsCAC = doc.Root.GetNamespaceOfPrefix("cac");
            var xNsCBC = doc.Root.GetNamespaceOfPrefix("cbc");


            string qr = "";


            var qrElems = from el in doc.Descendants(xNsCAC + "AdditionalDocumentReference")
                           where (string)el.Element(xNsCBC + "ID") == "QR"
                           select el;

            // qrElems is a deferred query and is never null; Count() runs it. The QR reference
            // must contain an Attachment whose first child is an element. Otherwise the chained
            // access throws NullReferenceException or the XElement cast throws
            // InvalidCastException.
            if (qrElems != null && qrElems.Count() > 0)
            {
                qr = ((XElement)qrElems.FirstOrDefault().Element(xNsCAC + "Attachment").FirstNode).Value;


            }


            return qr;
        }


            /// <summary>
            /// Stamps SentDate with the database server's current time and sets SentState and
            /// DocState on the ZATCADoc rows whose uuid matches. If no row matches, it completes
            /// without error.
            /// </summary>
            public static void SetZATCADocState(Guid uuid, string sentState, int docState)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            // The match is on uuid, which holds the bill GUID, not on the GUID column that SetXML
            // keys on.
            cmd.CommandText = @"
	UPDATE 
        ZATCADoc 
    Set 
		SentDate = GetDate(),
		SentState = @SentState,
        DocState = @NewState
	where 
		uuid = @uuid
";
            try
            {
                cmd.Parameters.AddWithValue("@uuid", uuid);
                cmd.Parameters.AddWithValue("@SentState", sentState);
                // Any non-null state removes the row from the pending list of
                // GetDocReady_To_Reporing_Clearance. The value 1 makes the row a candidate for
                // that method's second result.
                cmd.Parameters.AddWithValue("@NewState", docState);


                cmd.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// Performs the same update as SetZATCADocState and also replaces XMLSignDoc and QRCode
        /// with the returned XML and QR. Because it is one statement, the state and the content
        /// change together.
        /// </summary>
        public static void SetZATCADocStateAndClearedXml(Guid uuid, 
            string sentState, int docState,
            string clearedXml, string clearedQR)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = @"
	UPDATE 
        ZATCADoc 
    Set 
		SentDate = GetDate(),
		SentState = @SentState,
        DocState = @NewState,
        XMLSignDoc = @ClearedXml,
        QRCode = @ClearedQR
	where 
		uuid = @uuid
";
            try
            {
                cmd.Parameters.AddWithValue("@uuid", uuid);
                cmd.Parameters.AddWithValue("@SentState", sentState);
                cmd.Parameters.AddWithValue("@NewState", docState);
                cmd.Parameters.AddWithValue("@ClearedXml", clearedXml);
                cmd.Parameters.AddWithValue("@ClearedQR", clearedQR);


                cmd.ExecuteNonQuery();

            }
            catch (SqlException ex)
            {
                throw (ex);
            }
        }


        /// <summary>
        /// Returns a single table of bills joined with their EInvReceipt rows for the given POS
        /// serial, keeping receipts whose DocState is above 0, in receipt Number order. A missing
        /// customer gives an empty cuName through the left join.
        /// </summary>
        public static DataSet GetSentReceipt(string posserial)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = @"
select bu.*, eInv.*, isnull(cu.Name, '') as cuName from 
	vwExt_Bu as bu
	inner join EInvReceipt as eInv on eInv.DocGUID = bu.buGUID
	left join customer as cu on cu.GUID = bu.buCustGUID
where 
    eInv.DocState > 0
    and
    eInv.posserial = @posserial
order by eInv.Number
";
            try
            {
                da.SelectCommand.Parameters.AddWithValue("@posserial", posserial);
                da.Fill(ds);

                return ds;
            }
            catch (SqlException ex)
            {
                throw (ex);
            }
        }



        /// <summary>
        /// Fills two tables from one batch. Tables[0] holds this POS's ZATCADoc rows whose DocState
        /// is still null, joined to their bills by UUID and ordered by ICV. Tables[1] holds at most
        /// one row: the DocState 1 row with the highest ICV, and it is empty when no such row
        /// exists.
        /// </summary>
        public static DataSet GetDocReady_To_Reporing_Clearance(Guid posGUID)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = @"
--declare @POSGUID uniqueidentifier
--set @POSGUID = '9B79519A-0C71-4FE5-8B7A-DC71437E2D6A'


select bu.*, zd.*, isnull(cu.Name, '') as cuName from 
	vwExt_Bu as bu
	inner join ZATCADoc as zd on zd.UUID = bu.buGUID
	left join customer as cu on cu.GUID = bu.buCustGUID
where 
    zd.DocState is Null
    and
    zd.POSGUID = @posGUID
order by zd.ICV

select top 1 * from ZatCaDoc
where DocState = 1 AND POSGUID = @POSGUID
order by ICV desc
";
            try
            {
                da.SelectCommand.Parameters.AddWithValue("@posGUID", posGUID);

                da.Fill(ds);

                return ds;
            }
            catch (SqlException ex)
            {
                throw (ex);
            }
        }



        /// <summary>
        /// Passes every field of action to prcZATCADocAction_Insert and returns true once the call
        /// completes. A failure surfaces as a rethrown SqlException, so the method never returns
        /// false.
        /// </summary>
        public static bool ZatcaDocAction_Insert(ZATCA.ZatcDocAction action)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            Guid NewGuid = Guid.NewGuid();

            try
            {
                cmd.CommandText = "prcZATCADocAction_Insert";

                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@GUID", action.m_GUID);
                cmd.Parameters.AddWithValue("@DocGUID", action.m_DocGUID);
                cmd.Parameters.AddWithValue("@UUID", action.m_UUID);
                cmd.Parameters.AddWithValue("@Date", action.m_Date);
                cmd.Parameters.AddWithValue("@Action", action.m_Action);
                cmd.Parameters.AddWithValue("@ActionURL", action.m_ActionURL);
                cmd.Parameters.AddWithValue("@XMLDOC", action.m_XMLDOC);
                cmd.Parameters.AddWithValue("@HASH256", action.m_HASH256);
                cmd.Parameters.AddWithValue("@Token", action.m_Token);
                cmd.Parameters.AddWithValue("@secret", action.m_secret);
                cmd.Parameters.AddWithValue("@Result", action.m_Result);
                cmd.Parameters.AddWithValue("@ResultContent", action.m_ResultContent);
                cmd.Parameters.AddWithValue("@errCode", action.m_errCode);
                cmd.Parameters.AddWithValue("@errMessage", action.m_errMessage);
                cmd.Parameters.AddWithValue("@errTarget", action.m_errTarget);
                cmd.Parameters.AddWithValue("@errDetailes", action.m_errDetailes);

                cmd.ExecuteNonQuery();



                return true;

            }
            catch (SqlException ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// One submission record written by ZatcaDocAction_Insert. Fields start as Guid.Empty,
        /// empty strings and the creation time instead of null, so an untouched field is still sent
        /// as a value.
        /// </summary>
        public class ZatcDocAction
        {
                        
            public Guid m_GUID = Guid.Empty;
            public Guid m_DocGUID = Guid.Empty;
            public Guid m_UUID = Guid.Empty;
            /// <summary>
            /// DateTime.Now is read when the object is created, not when the record is inserted.
            /// </summary>
            public DateTime m_Date = DateTime.Now;
            public string m_Action = "";
            public string m_ActionURL = "";
            public string m_XMLDOC = "";
            public string m_HASH256 = "";
            public string m_Token = "";
            public string m_secret = "";
            public string m_Result = "";
            public string m_ResultContent = "";
            public string m_errCode = "";
            public string m_errMessage = "";
            public string m_errTarget = "";
            public string m_errDetailes = "";

        }




    }
}
