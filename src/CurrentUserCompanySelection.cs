/*
 * Static, process-wide record of the user's companies, the selected company and the field lists.
 * CompanyChangeConnector overwrites the selected id, name and user id on each company change.
 */
using System.Collections.Generic;

namespace WelbeLio
{
    public class CurrentUserCompanySelection
    {
        public static List<UserCompanyInfo> companies { get; set; }

        public static string company_id_selected { get; set; }

        public static string company_name_selected { get; set; }

        public static string user_id_selected { get; set; }

        public static List<string> field_title { get; set; } 
        public static List<string> field_name { get; set; }
        public static List<string> field_value { get; set; }
    }

   
}
