/*
 * Declares record types for company and user data, made only of auto-properties, with no methods,
 * constructors, inheritance or conversions. AllCompany, Company and CompanyInfo declare the same
 * property names and types. AuthInfo holds a user's own fields. CompanyUser repeats those fields
 * and adds members that tie the user to a company through company_id. Most values are strings,
 * even counts, flags and times. Some are typed object, so their runtime type is whatever was
 * assigned. Every member starts null until a caller or a populating routine sets it.
 */
namespace WelbeLio
{
	/// <summary>
	/// Has the same properties in the same order as Company and CompanyInfo. No base type or
	/// conversion links them, so one cannot be assigned to another. Copying data between them needs
	/// per-property assignment, and a member added to one is not added to the others.
	/// </summary>
	public class AllCompany
	{
		public string company_id { get; set; }
		public string index_show { get; set; }
		public string account { get; set; }
		public string code { get; set; }
		/// <summary>
		/// Typed object here, while CompanyUser and AuthInfo declare qr_code as string. Moving a
		/// value between them needs a type check or conversion.
		/// </summary>
		public object qr_code { get; set; }
		public string name { get; set; }
		public string short_name { get; set; }
		public string is_apply { get; set; }
		public string type { get; set; }
		public string status { get; set; }
		public string license_src { get; set; }
		public string structure_src { get; set; }
		public string tax_src { get; set; }
		public string province { get; set; }
		public string city { get; set; }
		public string district { get; set; }
		public string address { get; set; }
		public string office_call { get; set; }
		public string fax { get; set; }
		public string web_site { get; set; }
		public string zip_code { get; set; }
		public string contact_person { get; set; }
		public string invite_company_id { get; set; }
		/// <summary>
		/// Times are strings, so comparing them is text comparison. This gives time order only if
		/// every value uses the same fixed-width, year-first layout. Otherwise parse before
		/// comparing.
		/// </summary>
		public string create_time { get; set; }
		public string create_user_id { get; set; }
		public string update_time { get; set; }
		public string update_user_id { get; set; }
		public string logo { get; set; }
		/// <summary>
		/// A string, so ordering by sort compares text: under ordinal comparison "10" comes before
		/// "9". Parse to a number for numeric order.
		/// </summary>
		public string sort { get; set; }
		public string registration_code { get; set; }
		public string zhuce_code { get; set; }
		public string duty_company_type_id { get; set; }
		public string residence { get; set; }
		/// <summary>
		/// Amounts such as registered_capital and total_amount_capital_contribution are strings.
		/// Any arithmetic needs parsing, and nothing here fixes the number format.
		/// </summary>
		public string registered_capital { get; set; }
		public string scope_business { get; set; }
		public string registration_authority { get; set; }
		public string approved_date { get; set; }
		public string registration_status { get; set; }
		public string start_run_date { get; set; }
		public string end_run_date { get; set; }
		public string information_sources_id { get; set; }
		public string information_update_date { get; set; }
		public string company_source { get; set; }
		/// <summary>
		/// Flags such as is_register, is_complete, is_delete and is_zone_company are strings, not
		/// bool. Tests on them are text comparisons, and the set of accepted values is decided by
		/// whoever reads them.
		/// </summary>
		public string is_register { get; set; }
		public string zone_company_id { get; set; }
		public string registration_time { get; set; }
		public string registration_unit { get; set; }
		public string company_status { get; set; }
		public string company_provider_type { get; set; }
		public string revocation_time { get; set; }
		public string annual_inspection_status { get; set; }
		public string total_amount_capital_contribution { get; set; }
		/// <summary>
		/// Typed object, so nothing restricts what it holds. A caller must test the runtime type
		/// before casting, and null is possible because nothing assigns a default.
		/// </summary>
		public object first_tax_year_month { get; set; }
		public string establishment_date { get; set; }
		public string syn_from { get; set; }
		public string syn_uid { get; set; }
		public object industry_code { get; set; }
		public object industry_name { get; set; }
		public string complete_time { get; set; }
		public string is_complete { get; set; }
		public string organization_code { get; set; }
		public string approve_applicant_status { get; set; }
		public string approve_applicant_time { get; set; }
		public string approve_applicant_remark { get; set; }
		/// <summary>
		/// These two property names include the __invalid_name__ prefix as part of the identifier.
		/// Code must use them exactly as spelled.
		/// </summary>
		public string __invalid_name__identity_font_card { get; set; }
		public string __invalid_name__identity_back_card { get; set; }
		public string aoic_id { get; set; }
		public string town_id { get; set; }
		public string ipo_id { get; set; }
		public string apply_applicant_time { get; set; }
		public string version { get; set; }
		public string taxpayer_code { get; set; }
		public string tax { get; set; }
		public string vat_tax_type { get; set; }
		public string is_empty_company { get; set; }
		public string is_delete { get; set; }
		public string delete_date { get; set; }
		public object ser_processing_time { get; set; }
		public object ser_volume { get; set; }
		public string service_tag { get; set; }
		public string service_detail { get; set; }
		public string has_ower { get; set; }
		public string company_user_relation { get; set; }
		public string inviter_user_id { get; set; }
		public string active_code { get; set; }
		/// <summary>
		/// The tenant_* members are all typed object, so each needs a runtime type check before use
		/// as a string, number or flag.
		/// </summary>
		public object tenant_id { get; set; }
		public object tenant_name { get; set; }
		public object tenant_admin_email { get; set; }
		public object tenant_admin_phone { get; set; }
		public object tenant_disabled { get; set; }
		public string approve_admin_time { get; set; }
		public string approve_admin_remark { get; set; }
		public string contact { get; set; }
		public string contact_phone { get; set; }
		public object contact_email { get; set; }
		public object contact_qq { get; set; }
		public object contact_wechat { get; set; }
		public object pid { get; set; }
		public string is_zone_company { get; set; }
		public string manual_audit_status { get; set; }
		public object old_name { get; set; }
		public object modify_time { get; set; }
		public object modify_user_id { get; set; }
		public string verify_status { get; set; }
		public object verify_time { get; set; }
		public object verify_user_id { get; set; }
		public string business_information_complete { get; set; }
		public string create_zone_company_id { get; set; }
		public string add_reason { get; set; }
		public string has_requirement { get; set; }
	}

	/// <summary>
	/// A second type with the members of AllCompany. It is separate only by type, so methods taking
	/// Company will not accept AllCompany or CompanyInfo.
	/// </summary>
	public class Company
	{
		public string company_id { get; set; }
		public string index_show { get; set; }
		public string account { get; set; }
		public string code { get; set; }
		public object qr_code { get; set; }
		public string name { get; set; }
		public string short_name { get; set; }
		public string is_apply { get; set; }
		public string type { get; set; }
		public string status { get; set; }
		public string license_src { get; set; }
		public string structure_src { get; set; }
		public string tax_src { get; set; }
		public string province { get; set; }
		public string city { get; set; }
		public string district { get; set; }
		public string address { get; set; }
		public string office_call { get; set; }
		public string fax { get; set; }
		public string web_site { get; set; }
		public string zip_code { get; set; }
		public string contact_person { get; set; }
		public string invite_company_id { get; set; }
		public string create_time { get; set; }
		public string create_user_id { get; set; }
		public string update_time { get; set; }
		public string update_user_id { get; set; }
		public string logo { get; set; }
		public string sort { get; set; }
		public string registration_code { get; set; }
		public string zhuce_code { get; set; }
		public string duty_company_type_id { get; set; }
		public string residence { get; set; }
		public string registered_capital { get; set; }
		public string scope_business { get; set; }
		public string registration_authority { get; set; }
		public string approved_date { get; set; }
		public string registration_status { get; set; }
		public string start_run_date { get; set; }
		public string end_run_date { get; set; }
		public string information_sources_id { get; set; }
		public string information_update_date { get; set; }
		public string company_source { get; set; }
		public string is_register { get; set; }
		public string zone_company_id { get; set; }
		public string registration_time { get; set; }
		public string registration_unit { get; set; }
		public string company_status { get; set; }
		public string company_provider_type { get; set; }
		public string revocation_time { get; set; }
		public string annual_inspection_status { get; set; }
		public string total_amount_capital_contribution { get; set; }
		public object first_tax_year_month { get; set; }
		public string establishment_date { get; set; }
		public string syn_from { get; set; }
		public string syn_uid { get; set; }
		public object industry_code { get; set; }
		public object industry_name { get; set; }
		public string complete_time { get; set; }
		public string is_complete { get; set; }
		public string organization_code { get; set; }
		public string approve_applicant_status { get; set; }
		public string approve_applicant_time { get; set; }
		public string approve_applicant_remark { get; set; }
		public string __invalid_name__identity_font_card { get; set; }
		public string __invalid_name__identity_back_card { get; set; }
		public string aoic_id { get; set; }
		public string town_id { get; set; }
		public string ipo_id { get; set; }
		public string apply_applicant_time { get; set; }
		public string version { get; set; }
		public string taxpayer_code { get; set; }
		public string tax { get; set; }
		public string vat_tax_type { get; set; }
		public string is_empty_company { get; set; }
		public string is_delete { get; set; }
		public string delete_date { get; set; }
		public object ser_processing_time { get; set; }
		public object ser_volume { get; set; }
		public string service_tag { get; set; }
		public string service_detail { get; set; }
		public string has_ower { get; set; }
		public string company_user_relation { get; set; }
		public string inviter_user_id { get; set; }
		public string active_code { get; set; }
		public object tenant_id { get; set; }
		public object tenant_name { get; set; }
		public object tenant_admin_email { get; set; }
		public object tenant_admin_phone { get; set; }
		public object tenant_disabled { get; set; }
		public string approve_admin_time { get; set; }
		public string approve_admin_remark { get; set; }
		public string contact { get; set; }
		public string contact_phone { get; set; }
		public object contact_email { get; set; }
		public object contact_qq { get; set; }
		public object contact_wechat { get; set; }
		public object pid { get; set; }
		public string is_zone_company { get; set; }
		public string manual_audit_status { get; set; }
		public object old_name { get; set; }
		public object modify_time { get; set; }
		public object modify_user_id { get; set; }
		public string verify_status { get; set; }
		public object verify_time { get; set; }
		public object verify_user_id { get; set; }
		public string business_information_complete { get; set; }
		public string create_zone_company_id { get; set; }
		public string add_reason { get; set; }
		public string has_requirement { get; set; }
	}

	/// <summary>
	/// The first forty-five properties, from user_id to password_express, match AuthInfo in name,
	/// type and order. The last eleven, from id to apply_admin_time, add company-link data. There
	/// is no inheritance, so an AuthInfo cannot stand in for a CompanyUser, and copying needs
	/// per-property assignment.
	/// </summary>
	public class CompanyUser
	{
		public string user_id { get; set; }
		public string account { get; set; }
		public string nickname { get; set; }
		/// <summary>
		/// Held as an ordinary string property; nothing in this type transforms or checks its
		/// content.
		/// </summary>
		public string password { get; set; }
		public string sex { get; set; }
		public string department_id { get; set; }
		public string job { get; set; }
		public string job_time { get; set; }
		public string work_number { get; set; }
		public string email { get; set; }
		public string mobile { get; set; }
		public string qq { get; set; }
		public string tel { get; set; }
		public string status { get; set; }
		public string last_login_time { get; set; }
		public string create_time { get; set; }
		public string update_time { get; set; }
		public string last_login_ip { get; set; }
		/// <summary>
		/// A count stored as a string. Incrementing it needs a parse, an add and a format back to
		/// text. An empty or null value fails int.Parse, so int.TryParse is needed when the value
		/// may be absent.
		/// </summary>
		public string login_count { get; set; }
		public string retrieve_code { get; set; }
		public string is_activate { get; set; }
		public string active_time { get; set; }
		public string active_code { get; set; }
		public string active_type { get; set; }
		public string invitation_qr_code { get; set; }
		public string inviter_user_id { get; set; }
		public string registration_qr_code { get; set; }
		/// <summary>
		/// Declared as string here, unlike the object-typed qr_code on the company types.
		/// </summary>
		public string qr_code { get; set; }
		public string create_registration_code_time { get; set; }
		/// <summary>
		/// Code and expiry members such as phone_verif_code and emailcode_expire_time are typed
		/// object. Their contents need a runtime type check before being read as text or time.
		/// </summary>
		public object phone_verif_code { get; set; }
		public object failure_time { get; set; }
		public object new_mobile { get; set; }
		public object email_code { get; set; }
		public object emailcode_expire_time { get; set; }
		public string id_num { get; set; }
		public object new_email { get; set; }
		public string remind_msg { get; set; }
		public object phonecode_expire_time { get; set; }
		public object phone_code { get; set; }
		public string syn_uid { get; set; }
		public object register_phone_code { get; set; }
		public string user_source { get; set; }
		public string user_appellation { get; set; }
		public string contact_person { get; set; }
		public string password_express { get; set; }
		/// <summary>
		/// The id property is separate from user_id. Nothing in this type relates the two, so code
		/// must choose which one it reads.
		/// </summary>
		public string id { get; set; }
		/// <summary>
		/// Links the user to a company only by value: matching it against the company_id of an
		/// AllCompany, Company or CompanyInfo is left to the caller, since no navigation property
		/// exists.
		/// </summary>
		public string company_id { get; set; }
		public string approve_status { get; set; }
		public string approve_time { get; set; }
		public object approve_remark { get; set; }
		public string apply_time { get; set; }
		/// <summary>
		/// is_admin and is_default are strings, so deciding which link is the default or admin one
		/// means comparing text values chosen by the reader.
		/// </summary>
		public string is_admin { get; set; }
		public string is_default { get; set; }
		public string check_remind { get; set; }
		public string company_user_relation { get; set; }
		public string apply_admin_time { get; set; }
	}

	/// <summary>
	/// A third type with the same members as AllCompany and Company. The blank line before
	/// company_id has no effect.
	/// </summary>
	public class CompanyInfo
	{

		public string company_id { get; set; }
		public string index_show { get; set; }
		public string account { get; set; }
		public string code { get; set; }
		public object qr_code { get; set; }
		public string name { get; set; }
		public string short_name { get; set; }
		public string is_apply { get; set; }
		public string type { get; set; }
		public string status { get; set; }
		public string license_src { get; set; }
		public string structure_src { get; set; }
		public string tax_src { get; set; }
		public string province { get; set; }
		public string city { get; set; }
		public string district { get; set; }
		public string address { get; set; }
		public string office_call { get; set; }
		public string fax { get; set; }
		public string web_site { get; set; }
		public string zip_code { get; set; }
		public string contact_person { get; set; }
		public string invite_company_id { get; set; }
		public string create_time { get; set; }
		public string create_user_id { get; set; }
		public string update_time { get; set; }
		public string update_user_id { get; set; }
		public string logo { get; set; }
		public string sort { get; set; }
		public string registration_code { get; set; }
		public string zhuce_code { get; set; }
		public string duty_company_type_id { get; set; }
		public string residence { get; set; }
		public string registered_capital { get; set; }
		public string scope_business { get; set; }
		public string registration_authority { get; set; }
		public string approved_date { get; set; }
		public string registration_status { get; set; }
		public string start_run_date { get; set; }
		public string end_run_date { get; set; }
		public string information_sources_id { get; set; }
		public string information_update_date { get; set; }
		public string company_source { get; set; }
		public string is_register { get; set; }
		public string zone_company_id { get; set; }
		public string registration_time { get; set; }
		public string registration_unit { get; set; }
		public string company_status { get; set; }
		public string company_provider_type { get; set; }
		public string revocation_time { get; set; }
		public string annual_inspection_status { get; set; }
		public string total_amount_capital_contribution { get; set; }
		public object first_tax_year_month { get; set; }
		public string establishment_date { get; set; }
		public string syn_from { get; set; }
		public string syn_uid { get; set; }
		public object industry_code { get; set; }
		public object industry_name { get; set; }
		public string complete_time { get; set; }
		public string is_complete { get; set; }
		public string organization_code { get; set; }
		public string approve_applicant_status { get; set; }
		public string approve_applicant_time { get; set; }
		public string approve_applicant_remark { get; set; }
		public string __invalid_name__identity_font_card { get; set; }
		public string __invalid_name__identity_back_card { get; set; }
		public string aoic_id { get; set; }
		public string town_id { get; set; }
		public string ipo_id { get; set; }
		public string apply_applicant_time { get; set; }
		public string version { get; set; }
		public string taxpayer_code { get; set; }
		public string tax { get; set; }
		public string vat_tax_type { get; set; }
		public string is_empty_company { get; set; }
		public string is_delete { get; set; }
		public string delete_date { get; set; }
		public object ser_processing_time { get; set; }
		public object ser_volume { get; set; }
		public string service_tag { get; set; }
		public string service_detail { get; set; }
		public string has_ower { get; set; }
		public string company_user_relation { get; set; }
		public string inviter_user_id { get; set; }
		public string active_code { get; set; }
		public object tenant_id { get; set; }
		public object tenant_name { get; set; }
		public object tenant_admin_email { get; set; }
		public object tenant_admin_phone { get; set; }
		public object tenant_disabled { get; set; }
		public string approve_admin_time { get; set; }
		public string approve_admin_remark { get; set; }
		public string contact { get; set; }
		public string contact_phone { get; set; }
		public object contact_email { get; set; }
		public object contact_qq { get; set; }
		public object contact_wechat { get; set; }
		public object pid { get; set; }
		public string is_zone_company { get; set; }
		public string manual_audit_status { get; set; }
		public object old_name { get; set; }
		public object modify_time { get; set; }
		public object modify_user_id { get; set; }
		public string verify_status { get; set; }
		public object verify_time { get; set; }
		public object verify_user_id { get; set; }
		public string business_information_complete { get; set; }
		public string create_zone_company_id { get; set; }
		public string add_reason { get; set; }
		public string has_requirement { get; set; }
	}

	/// <summary>
	/// Holds the user fields that CompanyUser also declares, with none of its company-link members.
	/// There is no company_id here, so a company association must come from a CompanyUser or
	/// another source.
	/// </summary>
	public class AuthInfo
	{
		public string user_id { get; set; }
		public string account { get; set; }
		public string nickname { get; set; }
		public string password { get; set; }
		public string sex { get; set; }
		public string department_id { get; set; }
		public string job { get; set; }
		public string job_time { get; set; }
		public string work_number { get; set; }
		public string email { get; set; }
		public string mobile { get; set; }
		public string qq { get; set; }
		public string tel { get; set; }
		public string status { get; set; }
		public string last_login_time { get; set; }
		public string create_time { get; set; }
		public string update_time { get; set; }
		public string last_login_ip { get; set; }
		public string login_count { get; set; }
		public string retrieve_code { get; set; }
		public string is_activate { get; set; }
		public string active_time { get; set; }
		public string active_code { get; set; }
		public string active_type { get; set; }
		public string invitation_qr_code { get; set; }
		public string inviter_user_id { get; set; }
		public string registration_qr_code { get; set; }
		public string qr_code { get; set; }
		public string create_registration_code_time { get; set; }
		public object phone_verif_code { get; set; }
		public object failure_time { get; set; }
		public object new_mobile { get; set; }
		public object email_code { get; set; }
		public object emailcode_expire_time { get; set; }
		public string id_num { get; set; }
		public object new_email { get; set; }
		public string remind_msg { get; set; }
		public object phonecode_expire_time { get; set; }
		public object phone_code { get; set; }
		public string syn_uid { get; set; }
		public object register_phone_code { get; set; }
		public string user_source { get; set; }
		public string user_appellation { get; set; }
		public string contact_person { get; set; }
		public string password_express { get; set; }
	}

	/// <summary>
	/// Holds two strings, group_id and name. Both start null, and nothing checks that they are set
	/// together.
	/// </summary>
	public class GroupId
	{
		public string group_id { get; set; }
		public string name { get; set; }
	}
}
