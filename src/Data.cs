/*
 * Plain classes that Json.NET fills from the login reply. ResponseObject wraps a Data payload
 * carrying the user's companies, the selected company and the permission list. The upper-case
 * classes form a tree of string properties: AccessList holds UCENTER, which holds MESSAGE, INDEX
 * and the other groups. Json.NET matches each property to a JSON key of the same name.
 */
using System.Collections.Generic;



namespace WelbeLio
{
    public class MESSAGE
    {
        public string VIEW { get; set; }
        public string INDEX { get; set; }
        public string READ { get; set; }
        public string DEL { get; set; }
    }
    public class INDEX
    {
        public string PROFILE { get; set; }
        public string MODIFYPROFILE { get; set; }
        public string MODIFYPWD { get; set; }
        /// <summary>
        /// A member cannot share its enclosing type's name, so this property has a leading
        /// underscore. By default Json.NET matches it only to a key spelled _INDEX.
        /// </summary>
        public string _INDEX { get; set; }
    }
    public class COMPANYUSERAPPROVE
    {
        public string APPROVECOMPANYUSER { get; set; }
        public string INDEX { get; set; }
        public string VIEW { get; set; }
        public string APPROVEDETAIL { get; set; }
    }
    public class COMPANYUSERJOIN
    {
        public string JOINCOMPANY { get; set; }
        public string REDECLARE { get; set; }
        public string APPROVEDETAIL { get; set; }
        public string VIEW { get; set; }
        public string INDEX { get; set; }
        public string FINSHDETAIL { get; set; }
    }
    public class COMPANYUSERAPPLY
    {
        public string REDECLARE { get; set; }
        public string APPROVEDETAIL { get; set; }
        public string CREATECOMPANY { get; set; }
        public string VIEW { get; set; }
        public string INDEX { get; set; }
    }
    public class ANNUALINSPECTIONNOTICE
    {
        public string INDEX { get; set; }
        public string VIEW { get; set; }
    }
    public class ZONECOMPANY
    {
        public string INDEX { get; set; }
        public string REVIEW { get; set; }
        public string MEMBERINFO { get; set; }
        public string ZONEVERIFIED { get; set; }
    }
    public class UCENTER
    {
        public IDENTITYMANAGE IDENTITYMANAGE { get; set; }
        public REGISTRATIONCODE REGISTRATIONCODE { get; set; }
        public VIEWNOTICE VIEWNOTICE { get; set; }
        public MESSAGE MESSAGE { get; set; }
        /// <summary>
        /// The property and its type share the name INDEX, which C# allows for a member of another
        /// class.
        /// </summary>
        public INDEX INDEX { get; set; }
        public COMPANYUSERAPPROVE COMPANYUSERAPPROVE { get; set; }
        public COMPANYUSERJOIN COMPANYUSERJOIN { get; set; }
        public COMPANYUSERAPPLY COMPANYUSERAPPLY { get; set; }
        public ANNUALINSPECTIONNOTICE ANNUALINSPECTIONNOTICE { get; set; }
        public ZONECOMPANY ZONECOMPANY { get; set; }
    }
    public class AccessList
    {
        public ADMIN ADMIN { get; set; }
        public INTELLIGENCEDECLARE INTELLIGENCEDECLARE { get; set; }
        public HOME HOME { get; set; }
        public UCENTER UCENTER { get; set; }
    }
    public class Data
    {
        public List<AllCompany> allCompany { get; set; }
        public Company company { get; set; }
        public CompanyUser companyUser { get; set; }
        public List<object> error { get; set; }
        public List<CompanyInfo> companyInfos { get; set; }
        public AuthInfo authInfo { get; set; }
        public string group_id { get; set; }
        public List<GroupId> group_ids { get; set; }
        /// <summary>
        /// Declared as object rather than AccessList, so Json.NET keeps the raw token.
        /// LoginConnector reads permissions by searching that token's text for fixed words, not by
        /// walking typed classes.
        /// </summary>
        public object accessList { get; set; }
    }
    // *
    // * Defines the data structure to hold all the records returned as the result of
    // * the login request.
    // *
    public class ResponseObject
    {
        public string dataType { get; set; }
        public int status { get; set; }
        public int msg { get; set; }
        public Data data { get; set; }
        public string url { get; set; }
    }

}
