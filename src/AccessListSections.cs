/*
 * Groups named action strings into sections that callers read through property paths, with no
 * behaviour of its own. Each leaf class holds one string per action name. ADMIN, HOME and
 * INTELLIGENCEDECLARE hold those leaf classes, so a value is reached as, for example,
 * ADMIN.ROLE.INDEX or HOME.PROJECT.SIGN. Every member is an auto-property. Nothing is set at
 * construction, so each string and each nested section starts as null until a caller or a
 * populating routine assigns it.
 */
namespace WelbeLio
{
    /// <summary>
    /// Leaf section with two action strings. Like every leaf class here, it only stores values: it
    /// has no constructor, validation or defaults, so an unassigned action reads as null.
    /// </summary>
    public class APP
    {
        public string INDEX { get; set; }
        public string VIEW { get; set; }
    }

    /// <summary>
    /// Leaf section with two strings. DELEGATEVIEW also appears in PROJECT, and INDEX appears in
    /// most sections, so the same action name can be read from several sections.
    /// </summary>
    public class DEFAULTDELEGATE
    {
        public string DELEGATEVIEW { get; set; }
        public string INDEX { get; set; }
    }
    /// <summary>
    /// Five action strings, reached through ADMIN.INVOICEINFO. This is a different type from
    /// HOME.INVOICE, which has its own set of actions.
    /// </summary>
    public class INVOICEINFO
    {
        public string INDEX { get; set; }
        public string ADD { get; set; }
        public string VIEW { get; set; }
        public string EDIT { get; set; }
        public string DEL { get; set; }
    }
    /// <summary>
    /// The type name differs from the property that holds it: ADMIN exposes it as COMPANYINFO. Code
    /// that navigates by member name sees COMPANYINFO, while declarations must use COMPANYINFO2.
    /// </summary>
    public class COMPANYINFO2
    {
        public string INDEX { get; set; }
        public string EDIT { get; set; }
        public string VIEW { get; set; }
        public string APPLY { get; set; }
        public string APPLYPROGRESS { get; set; }
    }
    /// <summary>
    /// Members are declared in a different order from other sections, with ADD first and INDEX
    /// last. Property access by name is unaffected by declaration order.
    /// </summary>
    public class DELIVERYCOMPANY
    {
        public string ADD { get; set; }
        public string EDIT { get; set; }
        public string DEL { get; set; }
        public string INDEX { get; set; }
    }

    public class CERTIFICATEMANAGEMENT
    {
        public string INDEX { get; set; }
        public string VIEW { get; set; }
        public string ADD { get; set; }
        public string EDIT { get; set; }
        public string AUTHORIZATION { get; set; }
    }


    /// <summary>
    /// Six action strings, including ISDEFAULT, which no other section declares.
    /// </summary>
    public class ADDRESS
    {
        public string INDEX { get; set; }
        public string EDIT { get; set; }
        public string VIEW { get; set; }
        public string DEL { get; set; }
        public string ISDEFAULT { get; set; }
        public string ADD { get; set; }
    }

    /// <summary>
    /// Ten action strings. UP and DOWN are separate properties, so each is read and assigned
    /// independently.
    /// </summary>
    public class ROLE
    {
        public string INDEX { get; set; }
        public string ADD { get; set; }
        public string FORBID { get; set; }
        public string EDIT { get; set; }
        public string DEL { get; set; }
        public string DOWN { get; set; }
        public string USERLIST { get; set; }
        public string DELETEUSERS { get; set; }
        public string NODELIST { get; set; }
        public string UP { get; set; }
    }

    /// <summary>
    /// Eleven action strings, the most of any section held by ADMIN.
    /// </summary>
    public class USER
    {
        public string VIEW { get; set; }
        public string ASSIGNROLE { get; set; }
        public string DEL { get; set; }
        public string FORBID { get; set; }
        public string EDIT { get; set; }
        public string ADD { get; set; }
        public string INDEX { get; set; }
        public string IMPORT { get; set; }
        public string EXAMPLE { get; set; }
        public string EXPORT { get; set; }
        public string RESUME { get; set; }
    }

    /// <summary>
    /// Holds nine sections. A new ADMIN has every section null, so reading ADMIN.ROLE.INDEX throws
    /// NullReferenceException unless ROLE was assigned first. Use ?. when a section may be absent.
    /// </summary>
    public class ADMIN
    {
        public APP APP { get; set; }
        public DEFAULTDELEGATE DEFAULTDELEGATE { get; set; }
        public INVOICEINFO INVOICEINFO { get; set; }
        /// <summary>
        /// The property is named COMPANYINFO but its type is COMPANYINFO2.
        /// </summary>
        public COMPANYINFO2 COMPANYINFO { get; set; }
        public DELIVERYCOMPANY DELIVERYCOMPANY { get; set; }
        public CERTIFICATEMANAGEMENT CERTIFICATEMANAGEMENT { get; set; }
        public ADDRESS ADDRESS { get; set; }
        public ROLE ROLE { get; set; }
        public USER USER { get; set; }
    }

    public class POLICY
    {
        public string VIEW { get; set; }
    }

    public class POLICYMATCH
    {
        public string INDEX { get; set; }
    }

    public class ANSWERQUESTION
    {
        public string REPLACEANSWER { get; set; }
        public string ANSWERDETAIL { get; set; }
        public string INDEX { get; set; }
    }

    /// <summary>
    /// Holds three sections. Like ADMIN and HOME, its sections start null and must be assigned
    /// before their strings can be read.
    /// </summary>
    public class INTELLIGENCEDECLARE
    {
        public POLICY POLICY { get; set; }
        public POLICYMATCH POLICYMATCH { get; set; }
        public ANSWERQUESTION ANSWERQUESTION { get; set; }
    }

    public class PROPERTYREPAIR
    {
        public string INDEX { get; set; }
        public string ADD { get; set; }
        public string EDIT { get; set; }
        public string VIEW { get; set; }
    }
    public class ACTIVITY
    {
        public string SUMMARY { get; set; }
        public string VIEW { get; set; }
        public string INDEX { get; set; }
    }

    /// <summary>
    /// Four action strings, reached as HOME.TRADE.
    /// </summary>
    public class TRADE
    {
        public string CANCEL { get; set; }
        public string GOTOPAY { get; set; }
        public string VIEW { get; set; }
        public string INDEX { get; set; }
    }

    /// <summary>
    /// Nine action strings. OPERATIONHISTORY here is a separate property from the OPERATIONHISTORY
    /// members of PAYMENT, CONTRACT and PROJECT. Only the path, such as HOME.INVOICE versus
    /// HOME.CONTRACT, tells them apart.
    /// </summary>
    public class INVOICE
    {
        public string INVOICEPIC { get; set; }
        public string OPERATIONHISTORY { get; set; }
        public string DEMANDINDEX { get; set; }
        public string SIGN { get; set; }
        public string VIEW { get; set; }
        public string CLAIMEDIT { get; set; }
        public string CLAIM { get; set; }
        public string INDEX { get; set; }
        public string INFOADD { get; set; }
    }

    public class PAYMENT
    {
        public string VIEW { get; set; }
        public string INDEX { get; set; }
        public string PAYMENTTYPE { get; set; }
        public string OPERATIONHISTORY { get; set; }
        public string ADDPAYMENT { get; set; }
    }

    /// <summary>
    /// Ten action strings, including paired forward and back actions (DELIVERY/BACKDELIVERY,
    /// SIGN/BACKSIGN) kept as independent properties.
    /// </summary>
    public class CONTRACT
    {
        public string INDEX { get; set; }
        public string VIEW { get; set; }
        public string CONTRACTCONFIRM { get; set; }
        public string DELIVERY { get; set; }
        public string SIGN { get; set; }
        public string ARCHIVE { get; set; }
        public string BACKDELIVERY { get; set; }
        public string BACKSIGN { get; set; }
        public string OPERATIONHISTORY { get; set; }
        public string ADDDELIVERYCOMPANY { get; set; }
    }

    public class SERVER
    {
        public string DEL { get; set; }
        public string EDIT { get; set; }
        public string ADD { get; set; }
        public string INDEX { get; set; }
        public string VIEW { get; set; }
        public string EXPORT { get; set; }
    }

    /// <summary>
    /// Sections with a single INDEX string, such as this one and LEASESTATIONMANAGEMENT, still need
    /// their own instance assigned before INDEX can be read.
    /// </summary>
    public class LEASEMANAGEMENT
    {
        public string INDEX { get; set; }
    }

    public class LEASESTATIONMANAGEMENT
    {
        public string INDEX { get; set; }
    }

    /// <summary>
    /// Sixteen action strings, the largest section in this file, reached as HOME.PROJECT.
    /// </summary>
    public class PROJECT
    {
        public string INDEX { get; set; }
        public string VIEW { get; set; }
        public string ADDBIND { get; set; }
        public string COOPERATIONCONFIRM { get; set; }
        public string DELEGATE { get; set; }
        public string DELEGATEVIEW { get; set; }
        public string SUBMITMATERIAL { get; set; }
        public string EVALUATE { get; set; }
        public string SIGN { get; set; }
        public string VIEWEVALUATION { get; set; }
        public string OPERATIONHISTORY { get; set; }
        public string MOREDELIVERINFO { get; set; }
        public string CHILDLIST { get; set; }
        public string ACCOUNTAPPROVE { get; set; }
        public string PROCESSHISTORY { get; set; }
        public string REMINDERSAVE { get; set; }
    }

    /// <summary>
    /// Holds ten sections. None is created automatically, so each must be assigned before its
    /// action strings can be read.
    /// </summary>
    public class HOME
    {
        public PROPERTYREPAIR PROPERTYREPAIR { get; set; }
        public ACTIVITY ACTIVITY { get; set; }
        public TRADE TRADE { get; set; }
        public INVOICE INVOICE { get; set; }
        public PAYMENT PAYMENT { get; set; }
        public CONTRACT CONTRACT { get; set; }
        public SERVER SERVER { get; set; }
        public LEASEMANAGEMENT LEASEMANAGEMENT { get; set; }
        public LEASESTATIONMANAGEMENT LEASESTATIONMANAGEMENT { get; set; }
        public PROJECT PROJECT { get; set; }
    }

    /// <summary>
    /// IDENTITYMANAGE, REGISTRATIONCODE and VIEWNOTICE are not held by ADMIN, HOME or
    /// INTELLIGENCEDECLARE, so callers create and hold them directly.
    /// </summary>
    public class IDENTITYMANAGE
    {
        public string IDENTITYAPPLY { get; set; }
        public string IDENTITYPROCESS { get; set; }
    }

    public class REGISTRATIONCODE
    {
        public string SAVE { get; set; }
        public string INDEX { get; set; }
    }

    public class VIEWNOTICE
    {
        public string INDEX { get; set; }
        public string VIEW { get; set; }
        public string FEEDBACK { get; set; }
        public string DEL { get; set; }
    }
}
