/*
 * Each class maps to one XML element through System.Xml.Serialization attributes. The element
 * takes the name of the property that holds it, [XmlAttribute] members become its attributes, and
 * an [XmlText] member becomes its text content. Every element names its namespace through
 * ZATCA.cbc or ZATCA.cac: cbc for values, plain or with attributes, and cac for elements that
 * contain other elements. Several classes derive from another only to reuse its members. A
 * property left null is not written, while int, decimal and bool members are always written, so
 * the object tree a caller fills decides which optional elements appear.
 */
using System.Xml.Serialization;

// The UBL 2.1 invoice that ZATCA.GenUBLInvoice fills and ZATCA.GenerateXMLOfDoc serializes with
// XmlSerializer. Only the elements the invoice uses are here, each class in the element order of
// the UBL 2.1 schema, since XmlSerializer writes members in the order they are declared.
namespace AccDataAccess.UBL
{
    /// <summary>
    /// XmlSerializer names the root element and its namespace from this attribute, not from the
    /// class name.
    /// </summary>
    [XmlRoot("Invoice", Namespace = "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2", IsNullable = false)]
    public class Invoice
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string ProfileID { get; set; }
        /// <summary>
        /// ID is a class rather than a string so that the element can carry schemeID and
        /// schemeAgencyID attributes. With both null, only the text is written.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string UUID { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string IssueDate { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string IssueTime { get; set; }
        /// <summary>
        /// Value is an int, so the type code is always written as digits, and as 0 if it was never
        /// set. The name attribute is dropped when it is null.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cbc)] public InvoiceTypeCode InvoiceTypeCode { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string DocumentCurrencyCode { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string TaxCurrencyCode { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public BillingReference BillingReference { get; set; }
        /// <summary>
        /// An array marked XmlElement is written flat: each entry becomes its own
        /// AdditionalDocumentReference element directly under Invoice, with no wrapping element. A
        /// null or empty array writes none.
        /// </summary>
        [XmlElement("AdditionalDocumentReference", Namespace = ZATCA.cac)] public AdditionalDocumentReference[] AdditionalDocumentReference { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingSupplierParty AccountingSupplierParty { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingCustomerParty AccountingCustomerParty { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public Delivery Delivery { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public PaymentMeans PaymentMeans { get; set; }
        /// <summary>
        /// This property is not an array, so at most one document-level AllowanceCharge can be
        /// written.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cac)] public AllowanceCharge AllowanceCharge { get; set; }
        /// <summary>
        /// Same flat form as AdditionalDocumentReference: two entries give two sibling TaxTotal
        /// elements in array order, placed between AllowanceCharge and LegalMonetaryTotal.
        /// </summary>
        [XmlElement("TaxTotal", Namespace = ZATCA.cac)] public TaxTotal[] TaxTotal { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public LegalMonetaryTotal LegalMonetaryTotal { get; set; }
        /// <summary>
        /// The lines are written last and keep array order. Each line's own ID comes from the
        /// caller, because nothing here numbers them.
        /// </summary>
        [XmlElement("InvoiceLine", Namespace = ZATCA.cac)] public InvoiceLine[] InvoiceLine { get; set; }
    }

    #region Values with attributes

    public class ID
    {
        /// <summary>
        /// Attribute names are the property names exactly as written, so the lower-case schemeID
        /// and schemeAgencyID must not be renamed. An attribute whose value is null is left out.
        /// </summary>
        [XmlAttribute] public string schemeID { get; set; }
        [XmlAttribute] public string schemeAgencyID { get; set; }
        [XmlText] public string Value { get; set; }
    }

    public class InvoiceTypeCode
    {
        [XmlAttribute] public string name { get; set; }
        [XmlText] public int Value { get; set; }
    }

    public class EmbeddedDocumentBinaryObject
    {
        [XmlAttribute] public string mimeCode { get; set; }
        /// <summary>
        /// The payload is a string written as text content. XmlSerializer escapes it but does not
        /// encode it, so any encoding must be done before it is set.
        /// </summary>
        [XmlText] public string Value { get; set; }
    }

    /// <summary>
    /// Every amount of the invoice: the value with its currency.
    /// </summary>
    public class Amount
    {
        /// <summary>
        /// currencyID becomes an attribute of whichever element holds the amount, for example
        /// TaxAmount or PayableAmount.
        /// </summary>
        [XmlAttribute] public string currencyID { get; set; }
        /// <summary>
        /// The decimal is written in invariant culture and keeps its own scale: 15.5m writes 15.5
        /// and 15.50m writes 15.50. Rounding and trailing zeros must therefore be settled before
        /// serializing.
        /// </summary>
        [XmlText] public decimal Value { get; set; }
    }

    /// <summary>
    /// The element name comes from the property that holds an amount, not from these class names,
    /// so each subclass writes exactly like Amount. A property typed Amount, such as
    /// InvoiceLineAllowanceCharge.Amount, must hold a plain Amount, since XmlSerializer rejects a
    /// derived type it was not told about through XmlInclude.
    /// </summary>
    public class TaxAmount : Amount { }
    public class TaxableAmount : Amount { }
    public class RoundingAmount : Amount { }
    public class PriceAmount : Amount { }
    public class LineExtensionAmount : Amount { }
    public class TaxExclusiveAmount : Amount { }
    public class TaxInclusiveAmount : Amount { }
    public class AllowanceTotalAmount : Amount { }
    public class PrepaidAmount : Amount { }
    public class PayableAmount : Amount { }

    /// <summary>
    /// A quantity with its unit of measure.
    /// </summary>
    public class InvoicedQuantity
    {
        [XmlAttribute] public string unitCode { get; set; }
        /// <summary>
        /// Follows the same decimal rules as Amount.Value. unitCode is left out when it is null.
        /// </summary>
        [XmlText] public decimal Value { get; set; }
    }

    /// <summary>
    /// Derives only to share unitCode and Value, and is written under Price as BaseQuantity.
    /// </summary>
    public class BaseQuantity : InvoicedQuantity { }

    #endregion

    #region Document references

    public class BillingReference
    {
        /// <summary>
        /// Written as BillingReference, then InvoiceDocumentReference, then ID. A null
        /// BillingReference on Invoice drops the whole branch.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cac)] public BillingReferenceInvoiceDocumentReference InvoiceDocumentReference { get; set; }
    }

    public class BillingReferenceInvoiceDocumentReference
    {
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
    }

    public class AdditionalDocumentReference
    {
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string UUID { get; set; }
        /// <summary>
        /// Attachment wraps a single EmbeddedDocumentBinaryObject, so a reference carries at most
        /// one embedded payload.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cac)] public AdditionalDocumentReferenceAttachment Attachment { get; set; }
    }

    public class AdditionalDocumentReferenceAttachment
    {
        [XmlElement(Namespace = ZATCA.cbc)] public EmbeddedDocumentBinaryObject EmbeddedDocumentBinaryObject { get; set; }
    }

    #endregion

    #region Parties

    public class AccountingSupplierParty
    {
        [XmlElement(Namespace = ZATCA.cac)] public AccountingSupplierPartyParty Party { get; set; }
    }

    public class AccountingSupplierPartyParty
    {
        [XmlElement(Namespace = ZATCA.cac)] public AccountingSupplierPartyPartyPartyIdentification PartyIdentification { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingSupplierPartyPartyPostalAddress PostalAddress { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingSupplierPartyPartyPartyTaxScheme PartyTaxScheme { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingSupplierPartyPartyPartyLegalEntity PartyLegalEntity { get; set; }
    }

    public class AccountingSupplierPartyPartyPartyIdentification
    {
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
    }

    public class AccountingSupplierPartyPartyPostalAddress
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string StreetName { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string BuildingNumber { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string CitySubdivisionName { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string CityName { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string PostalZone { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string District { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingSupplierPartyPartyPostalAddressCountry Country { get; set; }
    }

    public class AccountingSupplierPartyPartyPostalAddressCountry
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string IdentificationCode { get; set; }
    }

    public class AccountingSupplierPartyPartyPartyTaxScheme
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string CompanyID { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingSupplierPartyPartyPartyTaxSchemeTaxScheme TaxScheme { get; set; }
    }

    public class AccountingSupplierPartyPartyPartyTaxSchemeTaxScheme
    {
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
    }

    public class AccountingSupplierPartyPartyPartyLegalEntity
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string RegistrationName { get; set; }
    }

    public class AccountingCustomerParty
    {
        [XmlElement(Namespace = ZATCA.cac)] public AccountingCustomerPartyParty Party { get; set; }
    }

    public class AccountingCustomerPartyParty
    {
        /// <summary>
        /// Unlike the supplier party, the customer party has no PartyIdentification member, so no
        /// identification element can be written for the customer.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cac)] public AccountingCustomerPartyPartyPostalAddress PostalAddress { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingCustomerPartyPartyPartyTaxScheme PartyTaxScheme { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingCustomerPartyPartyPartyLegalEntity PartyLegalEntity { get; set; }
    }

    public class AccountingCustomerPartyPartyPostalAddress
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string StreetName { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string BuildingNumber { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string CitySubdivisionName { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string CityName { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string PostalZone { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string District { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingCustomerPartyPartyPostalAddressCountry Country { get; set; }
    }

    /// <summary>
    /// Derives from the supplier country class only to reuse IdentificationCode. Both write the
    /// same element.
    /// </summary>
    public class AccountingCustomerPartyPartyPostalAddressCountry : AccountingSupplierPartyPartyPostalAddressCountry { }

    public class AccountingCustomerPartyPartyPartyTaxScheme
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string CompanyID { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AccountingCustomerPartyPartyPartyTaxSchemeTaxScheme TaxScheme { get; set; }
    }

    /// <summary>
    /// Each TaxScheme class derives from the supplier one and adds nothing, so each writes a single
    /// cbc ID, such as one whose Value alone is set.
    /// </summary>
    public class AccountingCustomerPartyPartyPartyTaxSchemeTaxScheme : AccountingSupplierPartyPartyPartyTaxSchemeTaxScheme { }
    public class AccountingCustomerPartyPartyPartyLegalEntity : AccountingSupplierPartyPartyPartyLegalEntity { }

    #endregion

    #region Delivery, payment, allowance

    public class Delivery
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string ActualDeliveryDate { get; set; }
    }

    public class PaymentMeans
    {
        /// <summary>
        /// PaymentMeansCode is an int and is always written, as 0 when unset. InstructionNote is
        /// left out when it is null.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cbc)] public int PaymentMeansCode { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string InstructionNote { get; set; }
    }

    public class InvoiceLineAllowanceCharge
    {
        /// <summary>
        /// A bool cannot be null, so ChargeIndicator is always present and is written as lower-case
        /// true or false.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cbc)] public bool ChargeIndicator { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public string AllowanceChargeReason { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public Amount Amount { get; set; }
    }

    /// <summary>
    /// XmlSerializer writes inherited members before the class's own, so TaxCategory follows
    /// ChargeIndicator, AllowanceChargeReason and Amount. The line-level allowance uses the base
    /// class and has no TaxCategory.
    /// </summary>
    public class AllowanceCharge : InvoiceLineAllowanceCharge
    {
        [XmlElement(Namespace = ZATCA.cac)] public AllowanceChargeTaxCategory TaxCategory { get; set; }
    }

    /// <summary>
    /// A tax category: its code (S for standard rate), the percent and the tax scheme.
    /// </summary>
    public class AllowanceChargeTaxCategory
    {
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
        /// <summary>
        /// Percent is always written. For example, ID "S" with Percent 15m gives an ID of S
        /// followed by a Percent of 15, while 15.00m would write 15.00.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cbc)] public decimal Percent { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public AllowanceChargeTaxCategoryTaxScheme TaxScheme { get; set; }
    }

    public class AllowanceChargeTaxCategoryTaxScheme : AccountingSupplierPartyPartyPartyTaxSchemeTaxScheme { }

    #endregion

    #region Totals

    public class TaxTotal
    {
        [XmlElement(Namespace = ZATCA.cbc)] public TaxAmount TaxAmount { get; set; }
        /// <summary>
        /// This member is not an array, so each TaxTotal holds at most one TaxSubtotal.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cac)] public TaxTotalTaxSubtotal TaxSubtotal { get; set; }
    }

    public class TaxTotalTaxSubtotal
    {
        [XmlElement(Namespace = ZATCA.cbc)] public TaxableAmount TaxableAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public TaxAmount TaxAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public TaxTotalTaxSubtotalTaxCategory TaxCategory { get; set; }
    }

    public class TaxTotalTaxSubtotalTaxCategory
    {
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public decimal Percent { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public TaxTotalTaxSubtotalTaxCategoryTaxScheme TaxScheme { get; set; }
    }

    public class TaxTotalTaxSubtotalTaxCategoryTaxScheme : AccountingSupplierPartyPartyPartyTaxSchemeTaxScheme { }

    public class LegalMonetaryTotal
    {
        [XmlElement(Namespace = ZATCA.cbc)] public LineExtensionAmount LineExtensionAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public TaxExclusiveAmount TaxExclusiveAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public TaxInclusiveAmount TaxInclusiveAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public AllowanceTotalAmount AllowanceTotalAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public PrepaidAmount PrepaidAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public PayableAmount PayableAmount { get; set; }
    }

    #endregion

    #region Invoice line

    public class InvoiceLine
    {
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public InvoicedQuantity InvoicedQuantity { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public LineExtensionAmount LineExtensionAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public InvoiceLineAllowanceCharge AllowanceCharge { get; set; }
        /// <summary>
        /// The line tax total has only TaxAmount and RoundingAmount, unlike the invoice-level
        /// TaxTotal, which nests a TaxSubtotal.
        /// </summary>
        [XmlElement(Namespace = ZATCA.cac)] public InvoiceLineTaxTotal TaxTotal { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public InvoiceLineItem Item { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public InvoiceLinePrice Price { get; set; }
    }

    public class InvoiceLineTaxTotal
    {
        [XmlElement(Namespace = ZATCA.cbc)] public TaxAmount TaxAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public RoundingAmount RoundingAmount { get; set; }
    }

    public class InvoiceLineItem
    {
        [XmlElement(Namespace = ZATCA.cbc)] public string Name { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public InvoiceLineItemClassifiedTaxCategory ClassifiedTaxCategory { get; set; }
    }

    public class InvoiceLineItemClassifiedTaxCategory
    {
        [XmlElement(Namespace = ZATCA.cbc)] public ID ID { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public decimal Percent { get; set; }
        [XmlElement(Namespace = ZATCA.cac)] public InvoiceLineItemClassifiedTaxCategoryTaxScheme TaxScheme { get; set; }
    }

    public class InvoiceLineItemClassifiedTaxCategoryTaxScheme : AccountingSupplierPartyPartyPartyTaxSchemeTaxScheme { }

    public class InvoiceLinePrice
    {
        [XmlElement(Namespace = ZATCA.cbc)] public PriceAmount PriceAmount { get; set; }
        [XmlElement(Namespace = ZATCA.cbc)] public BaseQuantity BaseQuantity { get; set; }
    }

    #endregion
}
