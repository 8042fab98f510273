/*
 * Process-wide permission flags, all static. CompanyChangeConnector resets all four to false and
 * then enables those named whenever it parses a company change reply.
 */
using System;

namespace WelbeLio
{
    public class UserAccessList
    {

        /**
        * 制作模板的提权．
        */
        public static Boolean template_make_enabled { get; set; }

        /**
        * 上传模板的提权．
        */ 
        public static Boolean template_upload_enabled { get; set; }
        

/**
        * 下载公司数据的提权．
        */
        public static Boolean view_company_data_enabled { get; set; }

/**
        * 保存公司数据权限．
        */
        public static Boolean save_company_data_enabled { get; set; }


    }
}
