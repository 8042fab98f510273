/*
 * Static, process-wide state for the template list, the selected template and document with their
 * URLs, and a template count, all readable and writable from anywhere.
 */
using System.Collections.Generic;

namespace WelbeLio
{
    public class UserTemplateInfo
    {
        public static List<UserTemplateField> templates { get; set; }

        public static string template_name_selected { get; set; }

        public static string template_url_selected { get; set; }

        public static string document_name_selected { get; set; }
        public static string document_url_selected { get; set; }

        
        public static int template_cnt { get; set; }
    }
}
