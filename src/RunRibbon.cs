using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Interop.Word;
using System.Net;
using System.Collections.Generic;

namespace WelbeLio
{

    public partial class RunRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Working folder for downloaded templates and documents. RunRibbon_Load creates it if it
        /// is absent, and isPathInsideRunDir checks that every download target resolves under it.
        /// NewLocalTemplateUploadHandler builds its save path from a literal naming the same folder
        /// rather than from this constant, so both must be changed together.
        /// </summary>
        private const string strRunDir = "C:\\tornelor";

        /// <summary>
        /// Set only when FormLogin returns OK and cleared by the logout branch of btnLogin_Click.
        /// While it is false, updateThisAddInButtonsStatus leaves every workflow button disabled.
        /// </summary>
        private bool logged_in_already = false;
        /// <summary>
        /// Full path picked in FormLocalFileSelection for the OPEN_LOCAL_TEMPLATE mode. The file is
        /// opened in place by OpenLocalTemplateHandler and uploaded from the same path, and no code
        /// path here deletes it.
        /// </summary>
        private string curLocalFilePathOfLocalTemplate = "";
        /// <summary>
        /// Path under strRunDir that the chosen remote template is downloaded to. It is set before
        /// the download starts, and OpenRemoteTemplateUploadHandler uploads the file at this path.
        /// </summary>
        private string curLocalFilePathOfRemoteTemplate = "";
        /// <summary>
        /// Non-empty while a downloaded company document is tracked as open. It enables
        /// btnSaveCompanyData and routes currentActiveTemplateOrDocPreHandler into
        /// currentActiveDocPreHandler. saveCompanyDataHandler clears it only after a successful
        /// save, and currentActiveDocPreHandler treats a value that is still set as a failed save.
        /// </summary>
        private string curLocalFilePathOfRemoteDocument = "";
        /// <summary>
        /// Remote template name chosen in FormTemplateSelection. OpenRemoteTemplateUploadHandler
        /// passes it to ReplaceRemoteTemplate, so the upload overwrites that server entry instead
        /// of asking for a new name.
        /// </summary>
        private string currentRemoteTemplateNameSelected = "";
        /// <summary>
        /// Template mode: "" for none, or "NEW_LOCAL_TEMPLATE", "OPEN_LOCAL_TEMPLATE" or
        /// "OPEN_REMOTE_TEMPLATE". templateMakeStageHandler sets it, TemplateUpdateHandler
        /// dispatches on it, and it is reset to "" after an upload attempt or a discard. A
        /// non-empty value is what enables btnTemplateUpload.
        /// </summary>
        private string currentTypeTemplateToMake = "";

        /// <summary>
        /// Used here only to write the debug trace lines that bracket each operation.
        /// </summary>
        private Utils __utils = new Utils();

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Ribbon controls created by InitializeComponent; the handlers below toggle their Enabled
        /// flags and rewrite their labels.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnLogin;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCompanySelection;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnTemplateMake;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnTemplateUpload;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator1;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator2;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator3;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnViewCompanyData;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSaveCompanyData;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator4;
        /// <summary>
        /// The three labels show the current user, the current company, and the current template or
        /// document, and each handler resets them as the state fields change.
        /// </summary>
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel labelCurrentUser;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel labelCurrentCompanyName;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnHelp;
        internal Microsoft.Office.Tools.Ribbon.RibbonSeparator separator5;
        internal Microsoft.Office.Tools.Ribbon.RibbonLabel labelCurrentTemplateName;

        /// <summary>
        /// InitializeComponent must run here, because every handler reads the control fields it
        /// creates.
        /// </summary>
        public RunRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the ribbon into the logged-out state. The working folder is created first so later
        /// downloads and SaveAs calls have a target. Only btnLogin is enabled among the workflow
        /// buttons, and btnHelp is left as designed.
        /// </summary>
        private void RunRibbon_Load(object sender, RibbonUIEventArgs e) 
        {
            if (!System.IO.Directory.Exists(strRunDir))
            {
                System.IO.Directory.CreateDirectory(strRunDir);
            }

            // "tabTornelor" is the tab id that btnViewCompanyData_Click also activates after
            // opening a document.
            this.RibbonUI.ActivateTab("tabTornelor");  //激活tab页

            this.btnLogin.Enabled = true;
            this.btnCompanySelection.Enabled = false;
            this.btnTemplateMake.Enabled = false;
            this.btnTemplateUpload.Enabled = false;
            this.btnViewCompanyData.Enabled = false;
            this.btnSaveCompanyData.Enabled = false;
            this.labelCurrentUser.Label = "用户: 未登录";
            this.labelCurrentCompanyName.Label = "公司: 未选择";
            this.labelCurrentTemplateName.Label = "模板/文档: 未选择";
        }

        /// <summary>
        /// Toggles between login and logout, with the button label flipping between 登录 and 退出.
        /// Login shows FormLogin and, on OK, marks the session logged in and shows the user and the
        /// company read from CurrentUserCompanySelection. Logout first resolves any open template
        /// or document. If that returns false, the method leaves before any state is cleared or
        /// buttons are refreshed, so the user stays logged in.
        /// </summary>
        private void btnLogin_Click(object sender, RibbonControlEventArgs e)
        {
            __utils.outputDebug("-------------------- Login Click Operation: begin --------------------");

            if (logged_in_already == false)
            {
                FormLogin f = new FormLogin();
                f.CreateControl();
                f.StartPosition = FormStartPosition.CenterParent;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    logged_in_already = true;
                    this.btnLogin.Label = "退出";
                    this.labelCurrentUser.Label = "用户: " + f.current_user;
                    this.labelCurrentCompanyName.Label = "公司: " + CurrentUserCompanySelection.company_name_selected;
                }
            }
            else
            {
                // False here means the user cancelled the prompt or a company-data save failed, so
                // the logout is abandoned and the tracked document stays open.
                bool rtnCode = currentActiveTemplateOrDocPreHandler();
                if (!rtnCode)
                {
                    __utils.outputDebug("-------------------- Login Click Operation: end --------------------");
                    return;
                }

                //退出
                logged_in_already = false;
                this.btnLogin.Label = "登录";
                this.labelCurrentUser.Label = "用户: 未登录";
                this.labelCurrentCompanyName.Label = "公司: 未选择";
                this.labelCurrentTemplateName.Label = "模板/文档: 未选择";
            }

            // After logout this disables every workflow button and also resets the btnTemplateMake
            // label to 制作模板.
            updateThisAddInButtonsStatus();

            __utils.outputDebug("-------------------- Login Click Operation: end --------------------");
        }

        /// <summary>
        /// Resolves the open template or document before letting the user switch company. On OK the
        /// template label is reset because nothing remains tracked for the new company. A cancelled
        /// dialog still refreshes the buttons, which matters because the pre-handler may have
        /// closed a template and cleared the mode.
        /// </summary>
        private void btnCompanySelection_Click(object sender, RibbonControlEventArgs e)
        {
            __utils.outputDebug("-------------------- Company Selection Operation: begin --------------------");

            bool rtnCode = currentActiveTemplateOrDocPreHandler();
            if (!rtnCode)
            {
                __utils.outputDebug("-------------------- Company Selection Operation: end --------------------");
                return;
            }

            FormCompanySelection f = new FormCompanySelection();
            f.CreateControl();
            f.StartPosition = FormStartPosition.CenterParent;
            if (f.ShowDialog() == DialogResult.OK)
            {
                this.labelCurrentCompanyName.Label = "公司: " + CurrentUserCompanySelection.company_name_selected;
                this.labelCurrentTemplateName.Label = "模板/文档: 未选择";
            }

            updateThisAddInButtonsStatus();

            __utils.outputDebug("-------------------- Company Selection Operation: end --------------------");
        }

        /// <summary>
        /// The button label is a stage flag. With 制作模板 the open work is resolved and
        /// templateMakeStageHandler starts a template, switching the label to 添加字段. Any other label
        /// inserts a field into the active document. The pre-handler runs only in the first stage,
        /// so adding fields never prompts to close the template being edited.
        /// </summary>
        private void btnTemplateMake_Click(object sender, RibbonControlEventArgs e)
        {
            __utils.outputDebug("-------------------- Template Make Operation: begin --------------------");

            if (this.btnTemplateMake.Label == "制作模板")
            {
                bool rtnCode = currentActiveTemplateOrDocPreHandler();
                if (!rtnCode)
                {
                    __utils.outputDebug("-------------------- Template Make Operation: end --------------------");
                    return;
                }

                templateMakeStageHandler();
            }
            else
            {
                templateFieldSelectionStageHandler();
            }

            updateThisAddInButtonsStatus();

            __utils.outputDebug("-------------------- Template Make Operation: end --------------------");
        }

        /// <summary>
        /// No pre-handler runs here, because each upload path itself saves and closes the open
        /// template. The button refresh afterwards disables upload again, since
        /// TemplateUpdateHandler clears the mode.
        /// </summary>
        private void btnTemplateUpload_Click(object sender, RibbonControlEventArgs e)
        {
            __utils.outputDebug("-------------------- Template Upload Operation: begin --------------------");

            TemplateUpdateHandler();

            updateThisAddInButtonsStatus();

            __utils.outputDebug("-------------------- Template Upload Operation: end --------------------");
        }

        /// <summary>
        /// Resolves open work, lets FormDocumentSelection load the available documents (false
        /// aborts quietly), and shows the chosen name. downloadAndOpenDocument only starts a
        /// thread, so this method returns before the document is downloaded. The button refresh
        /// therefore happens at the end of startDocumentDnloadAndOpen rather than here.
        /// </summary>
        private void btnViewCompanyData_Click(object sender, RibbonControlEventArgs e)
        {
            __utils.outputDebug("-------------------- View Company Data Operation: begin --------------------");

            bool rtnCode = currentActiveTemplateOrDocPreHandler();
            if (!rtnCode)
            {
                __utils.outputDebug("-------------------- View Company Data Operation: end --------------------");
                return;
            }

            FormDocumentSelection f = new FormDocumentSelection();
            if (f.LoadDocumentsAvailable() == false)
            {
                __utils.outputDebug("-------------------- View Company Data Operation: end --------------------");
                return;
            }
            
            f.CreateControl();
            f.StartPosition = FormStartPosition.CenterParent;
            if (f.ShowDialog() == DialogResult.Cancel)
            {
                __utils.outputDebug("-------------------- View Company Data Operation: end --------------------");
                return;
            }

            this.labelCurrentTemplateName.Label = "文档: " + f.GetDocumentSelected();
            downloadAndOpenDocument();

            //激活当前ribbon
            //without ActivateTab, left items maybe NOT enabled!
            int iCount = Globals.Ribbons.Count<IRibbonExtension>();
            string strInfo = string.Format("btnViewCompanyData_Click: The Ribbons Count is {0}", iCount);
            __utils.outputDebug(strInfo);
            try
            {
                Globals.Ribbons.RunRibbon.RibbonUI.ActivateTab("tabTornelor");
            }
            catch (System.Exception)
            {
            }

            __utils.outputDebug("-------------------- View Company Data Operation: end --------------------");
        }

        /// <summary>
        /// saveCompanyDataHandler refreshes the buttons itself after a successful save; after a
        /// failure the buttons keep their current state.
        /// </summary>
        private void btnSaveCompanyData_Click(object sender, RibbonControlEventArgs e)
        {
            __utils.outputDebug("-------------------- Save Company Data Operation: begin --------------------");

            saveCompanyDataHandler();

            __utils.outputDebug("-------------------- Save Company Data Operation: end --------------------");
        }

        /// <summary>
        /// Shows help modally without touching any state. RunRibbon_Load never disables btnHelp, so
        /// it works while logged out.
        /// </summary>
        private void btnHelp_Click(object sender, RibbonControlEventArgs e)
        {
            __utils.outputDebug("-------------------- Help Click Operation: begin --------------------");

            FormHelp f = new FormHelp();
            f.CreateControl();
            f.StartPosition = FormStartPosition.CenterParent;
            f.ShowDialog();

            __utils.outputDebug("-------------------- Help Click Operation: end --------------------");
        }

        /// <summary>
        /// Dispatches the upload on the current template mode. An empty mode shows an error and
        /// returns without resetting anything. For any other value, including one that matches no
        /// branch, the mode, the make-button label and the template label are reset afterwards
        /// whether or not the upload succeeded. currentActiveTemplatePreHandler also calls this
        /// when the user chooses to upload before switching work.
        /// </summary>
        private void TemplateUpdateHandler()
        {
            string strInfo = string.Format("TemplateUpdateHandler: The Current Type For Template Making is {0}",
                currentTypeTemplateToMake);
            __utils.outputDebug(strInfo);

            if (currentTypeTemplateToMake == "")
            {
                MessageBox.Show("请首先选择制作模板的类型!", "ERROR");
                return;
            }
            else if (currentTypeTemplateToMake == "NEW_LOCAL_TEMPLATE") 
            {
                NewLocalTemplateUploadHandler();
            }
            else if (currentTypeTemplateToMake == "OPEN_LOCAL_TEMPLATE") 
            {
                OpenLocalTemplateUploadHandler();
            }
            else if (currentTypeTemplateToMake == "OPEN_REMOTE_TEMPLATE") 
            {
                OpenRemoteTemplateUploadHandler();
            }
            currentTypeTemplateToMake = "";
            this.btnTemplateMake.Label = "制作模板";
            this.labelCurrentTemplateName.Label = "模板/文档: 未选择";
        }

        /// <summary>
        /// Saves the active document as a new .docx in the working folder, closes it, asks for a
        /// template name and uploads the file through TemplateSaveConnector. If the server reports
        /// that the name exists, the Operation dialog asks whether to replace the remote template
        /// instead. The local file is deleted afterwards unless an upload or replace returned
        /// failure or threw; cancelling the name dialog skips deletion, while declining the replace
        /// still deletes it.
        /// </summary>
        private void NewLocalTemplateUploadHandler()
        {
            string strInfo;
            Documents AllDocs = Globals.ThisAddIn.Application.Documents;
            strInfo = string.Format("NewLocalTemplateUploadHandler: the Documents Count is {0}", AllDocs.Count);
            __utils.outputDebug(strInfo);
            Microsoft.Office.Interop.Word.Document doc = null;

            // With no open document there is nothing to save; TemplateUpdateHandler still resets
            // the mode after this return.
            if (AllDocs.Count > 0)
            {
                doc = Globals.ThisAddIn.Application.ActiveDocument;
            }
            else
            {
                MessageBox.Show("无可用模板!");
                return;
            }

            //note: 下载的模板虽然是在客户机产生的,但上传时,仍上传到服务上
            //note: 由于OSS是客户端直传到服务上, 故,此处为上传到服务器
            System.Guid guid = System.Guid.NewGuid();
            string guidString = guid.ToString() + ".docx";
            //C# use @"string" to deal with "\" char exist in "..\..\..", WOW, marvelous
            string strLocalPath = @"C:\tornelor\" + guidString;
            __utils.outputDebug("NewLocalTemplateUploadHandler: To upload New Template");
            strInfo = string.Format("NewLocalTemplateUploadHandler: The Current Local Template File Path to upload is {0}",
                                     strLocalPath);
            __utils.outputDebug(strInfo);

            // If SaveAs throws, the message is shown and the method carries on; the delete path
            // below is then the document's current FullName, and the upload reads strLocalPath.
            object fileName = strLocalPath;     //设置文件名，必须为真实可以存在的路径，不是右击文件快捷方式的属性中的路径，CMD 中的路径，也不是执行程序的绝对路径
            // The by-ref SaveAs signature needs an object variable for each optional argument;
            // Missing lets Word use its default for each one.
            object objMissing = System.Type.Missing;


            object fileFormat = objMissing; //设置文件保存的数据格式，为空表示使用当前版本格式
            object lockComments = objMissing;//设置是否禁止其他用户的注释，为空表示否
            object password = objMissing;   //设置密码
            object addToRecentFiles = objMissing;   //设置是否添加到文件列表中，默认为true
            object writePassword = objMissing;  //设置写数据密码
            object readOnlyRecommended = objMissing;//设置是否推荐为只读，默认为fasle
            object embedTrueTypeFonts = objMissing; //设置是否嵌入字体
            object saveNativePictureFormat = objMissing;    //设置保存时是否保存其他格式
            object saveFormsData = objMissing;  //设置是否保存窗体数据
            object saveAsAOCELetter = objMissing;//设置是否保存为AOCE信函格式
            object encoding = objMissing;   //设置编码方式
            object insertLineBreaks = objMissing;   //设置是否插入换行符
            object allowSubstitutions = objMissing; //设置是否允许替换
            object lineEnding = objMissing; //设置换行的段落结尾
            object addBiDiMarks = objMissing;   //设置是否添加镜像标记
            try
            {
                doc.SaveAs(ref fileName, ref fileFormat, ref lockComments, ref password,
                    ref addToRecentFiles, ref writePassword, ref readOnlyRecommended,
                    ref embedTrueTypeFonts, ref saveNativePictureFormat, ref saveFormsData,
                    ref saveAsAOCELetter, ref encoding,
                    ref insertLineBreaks, ref allowSubstitutions, ref lineEnding, ref addBiDiMarks);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "ERROR");
            }

            // The path is taken before Close so it can be deleted after a successful upload.
            string strFilePath = doc.FullName;
            doc.Close(ref objMissing, ref objMissing, ref objMissing);

            FormNewTemplateName f = new FormNewTemplateName();
            f.CreateControl();
            f.StartPosition = FormStartPosition.CenterParent;
            if (f.ShowDialog() == DialogResult.OK)
            {
                // Starts true; every failure outcome or exception below sets it to false so the
                // local file is kept.
                bool bDelete = true;
                try
                {
                    TemplateSaveConnector connector = new TemplateSaveConnector();
                    if (connector.UploadLocalTemplate(strLocalPath, f.new_template_name))
                    {
                        MessageBox.Show("上传成功！");
                    }
                    else
                    {
                        // The server's error text is compared exactly; any other failure goes
                        // straight to the generic failure message.
                        if (connector.rspErrorString == "模板名称已存在")
                        {
                            // OK from this dialog replaces the existing remote template of the
                            // same name with the local file; any other result leaves bDelete true.
                            Operation op = new Operation();
                            f.CreateControl();
                            f.StartPosition = FormStartPosition.CenterParent;
                            if (op.ShowDialog() == DialogResult.OK)
                            {
                                TemplateReplaceConnector replaceConnector = new TemplateReplaceConnector();
                                if (replaceConnector.ReplaceRemoteTemplate(strLocalPath, f.new_template_name))
                                {
                                    MessageBox.Show("上传成功！");
                                }
                                else
                                {
                                    MessageBox.Show("上传失败！");
                                    bDelete = false;
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("上传失败！");
                            bDelete = false;
                        }
                    }
                }
                catch (System.Exception ex) 
                {
                    MessageBox.Show(ex.Message, "ERROR");
                    bDelete = false;
                }

                //note: 上传后, 删除本地的对应的文件; 上传失败则保留
                if (bDelete)
                {
                    strInfo = string.Format("closeCurrentDocumentWithoutSave: DO delete file {0}", strFilePath);
                    __utils.outputDebug(strInfo);
                    System.IO.File.Delete(strFilePath);
                }
            }
        }

        /// <summary>
        /// Saves and closes the active document in place, which is the user's own file at
        /// curLocalFilePathOfLocalTemplate, then uploads that file under a newly entered name. The
        /// name-exists case offers a replace, as in the new-template flow. No local file is deleted
        /// here, because the file belongs to the user.
        /// </summary>
        private void OpenLocalTemplateUploadHandler()
        {
            string strInfo = string.Format("OpenLocalTemplateUploadHandler: The Current Local Template File Path is {0}",
                               curLocalFilePathOfRemoteTemplate);
            __utils.outputDebug(strInfo);
            Documents AllDocs = Globals.ThisAddIn.Application.Documents;
            strInfo = string.Format("OpenLocalTemplateUploadHandler: the Documents Count is {0}", AllDocs.Count);
            __utils.outputDebug(strInfo);
            Microsoft.Office.Interop.Word.Document doc = null;
            // Save writes back to the file the document was opened from, so the upload below reads
            // the edited content from curLocalFilePathOfLocalTemplate.
            if (AllDocs.Count > 0)
            {
                doc = Globals.ThisAddIn.Application.ActiveDocument;
                doc.Save();
                object objMissing = System.Type.Missing;
                doc.Close(ref objMissing, ref objMissing, ref objMissing);
            }

            FormNewTemplateName f = new FormNewTemplateName();
            f.CreateControl();
            f.StartPosition = FormStartPosition.CenterParent;
            if (f.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    //note: 下载的模板虽然是在客户机产生的,但上传时,仍上传到服务上
                    //note: 由于OSS是客户端直传到服务上, 故,此处为上传到服务器
                    string strLocalPath = curLocalFilePathOfLocalTemplate;
                    TemplateSaveConnector connector = new TemplateSaveConnector();
                    if (connector.UploadLocalTemplate(strLocalPath, f.new_template_name))
                    {
                        MessageBox.Show("上传成功！");
                    }
                    else
                    {
                        if (connector.rspErrorString == "模板名称已存在")
                        {
                            Operation op = new Operation();
                            f.CreateControl();
                            f.StartPosition = FormStartPosition.CenterParent;
                            if (op.ShowDialog() == DialogResult.OK)
                            {
                                TemplateReplaceConnector replaceConnector = new TemplateReplaceConnector();
                                if (replaceConnector.ReplaceRemoteTemplate(strLocalPath, f.new_template_name))
                                {
                                    MessageBox.Show("上传成功！");
                                }
                                else
                                {
                                    MessageBox.Show("上传失败！");
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("上传失败！");
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "ERROR");
                }
            }
        }

        /// <summary>
        /// Overwrites the selected remote template with the edited local copy. It requires
        /// UserTemplateInfo.template_cnt to be non-zero, saves and closes the active document while
        /// recording its path, and then calls ReplaceRemoteTemplate with the downloaded path and
        /// the remembered template name. No new name is asked for. The downloaded copy is deleted
        /// only after a successful replace.
        /// </summary>
        private void OpenRemoteTemplateUploadHandler()
        {
            if(UserTemplateInfo.template_cnt == 0)
            {
                MessageBox.Show("无可用模板!");
                return;
            }

            string strInfo = string.Format("OpenRemoteTemplateUploadHandler: The Current Local Template File Path is {0}",
                               curLocalFilePathOfRemoteTemplate);
            __utils.outputDebug(strInfo);
            Documents AllDocs = Globals.ThisAddIn.Application.Documents;
            strInfo = string.Format("OpenRemoteTemplateUploadHandler: the Documents Count is {0}", AllDocs.Count);
            __utils.outputDebug(strInfo);
            Microsoft.Office.Interop.Word.Document doc = null;
            if (AllDocs.Count > 0)
            {
                doc = Globals.ThisAddIn.Application.ActiveDocument;
            }

            __utils.outputDebug("OpenRemoteTemplateUploadHandler: To upload Existed Template");
            strInfo = string.Format("OpenRemoteTemplateUploadHandler: The Current Local Template File Path to upload is {0}",
                                     curLocalFilePathOfRemoteTemplate);
            __utils.outputDebug(strInfo);

            //note: 保存当前模板的File path, for delete it after this template is replaced
            string strFilePath = "";
            // Any exception from Save or Close is swallowed. strFilePath then stays "", which
            // skips the local delete while the upload below still runs.
            try
            {
                //close document(p.s. avoid bug)
                if (AllDocs.Count > 0)
                {
                    __utils.outputDebug("OpenRemoteTemplateUploadHandler: to SAVE current Active Document");
                    doc.Save();
                    strFilePath = doc.FullName;

                    __utils.outputDebug("OpenRemoteTemplateUploadHandler: to CLOSE current Active Document");
                    object objMissing = System.Type.Missing;
                    doc.Close(ref objMissing, ref objMissing, ref objMissing);
                }
            }
            catch (System.Exception)
            {

            }

            //note: 上传后,会将服务器上对应的模板直接覆盖
            //note: 由于OSS客户端直接到服务器,故,本处是直接到服务器上
            //note: 后,本地的文件要DELETE
            bool bDelete = true;
            try
            {
                TemplateReplaceConnector replaceConnector = new TemplateReplaceConnector();
                if (replaceConnector.ReplaceRemoteTemplate(curLocalFilePathOfRemoteTemplate,
                                                    currentRemoteTemplateNameSelected))
                {
                    MessageBox.Show("上传成功！");
                }
                else
                {
                    MessageBox.Show("上传失败！");
                    bDelete = false;
                }
            }
            catch (System.Exception ex)
            {       
                MessageBox.Show(ex.Message, "ERROR");
                bDelete = false;
            }
            
            //note: 上传后, 删除本地的对应的文件; 上传失败则保留
            if (bDelete && strFilePath != "")
            {
                System.IO.File.Delete(strFilePath);
            }
        }

        /// <summary>
        /// Writes edited field values back to the server. FieldNameConnector supplies parallel
        /// lists of titles, names and display names, and FieldValueConnector returns the selected
        /// company's values aligned by index with fieldNameList. The active document is saved, each
        /// rich-text control's current text is copied into the value slot matched by its
        /// placeholder display name, and the whole list is posted with SaveFieldValues. Only on
        /// success is the document closed, its file deleted and curLocalFilePathOfRemoteDocument
        /// cleared.
        /// </summary>
        private void saveCompanyDataHandler()
        {
            // Returning here leaves curLocalFilePathOfRemoteDocument set, so
            // currentActiveDocPreHandler reads this as a failed save.
            if (UserTemplateInfo.template_cnt == 0)
            {
                MessageBox.Show("无文档可用!");
                return;
            }

            string strInfo;

            //field 相关
            List<string> fieldTitleList;        
            List<string> fieldNameList;
            List<string> fieldDisplayNameList;
            List<string> fieldValueList;

            //field name
            FieldNameConnector fieldNameConnector = new FieldNameConnector();
            bool ret = fieldNameConnector.QueryFieldsInfo();
            if (ret == false)
            {
                return;
            }
            fieldTitleList = fieldNameConnector.getFieldTitles();  
            fieldNameList = fieldNameConnector.getFieldNames();
            fieldDisplayNameList = fieldNameConnector.getFieldDisplayNames();

            //field value
            FieldValueConnector fieldValueConnector = new FieldValueConnector();
            // The company id is stored as a string; Int32.Parse throws on non-numeric text, and
            // the result is cast to uint for the connectors, so "42" becomes 42u.
            uint uCompanyId = (uint)Int32.Parse(CurrentUserCompanySelection.company_id_selected);
            fieldValueList = fieldValueConnector.QueryFieldValues(uCompanyId, fieldNameList);
            if (fieldValueList == null)
            {
                return;
            }

            //save document
            Microsoft.Office.Interop.Word.Document doc = Globals.ThisAddIn.Application.ActiveDocument;
            __utils.outputDebug("btnSaveCompanyData_Click: to SAVE current Active Document");
            doc.Save();

            //first, update Field Values
            if (doc.ContentControls.Count > 0)
            {
                // Only rich-text controls count as fields, which matches what insertFieldName
                // creates. The lookup key is the placeholder text, not the Title. For example, a
                // control with placeholder "Name" whose text now reads "ABC" sets fieldValueList
                // at the index where fieldDisplayNameList holds "Name".
                foreach (Microsoft.Office.Interop.Word.ContentControl control in doc.ContentControls)
                {
                    if (control.Type == WdContentControlType.wdContentControlRichText)
                    {
                        BuildingBlock curControlDisplayName = control.PlaceholderText;
                        Range curControlValue = control.Range;

                        strInfo = string.Format("btnSaveCompanyData_Click: the current Field DisplayName is {0}", curControlDisplayName.Value);
                        __utils.outputDebug(strInfo);
                        strInfo = string.Format("btnSaveCompanyData_Click: the new Field Value is {0}", curControlValue.Text);
                        __utils.outputDebug(strInfo);
                        // A display name with no match is ignored, and with duplicate display
                        // names only the first index is updated.
                        setCurCompanyFieldValueByFieldDisplayName(curControlDisplayName.Value,
                            curControlValue.Text, fieldDisplayNameList, fieldValueList);
                    }
                }
            }

            //second, save field values to backend
            FieldValueSaveConnector fieldValueSaveConnector = new FieldValueSaveConnector();
            ret = fieldValueSaveConnector.SaveFieldValues(uCompanyId, fieldNameList, fieldValueList);
            // On failure the method returns with the document still open and the path still set,
            // so the user can retry the save.
            if (ret)
            {
                MessageBox.Show("保存成功");
            }
            else
            {
                MessageBox.Show("保存失败");
                return;
            }

            //third, close the document, and delete this file
            string strFilePath = doc.FullName;
            object objMissing = System.Type.Missing;
            __utils.outputDebug("btnSaveCompanyData_Click: to CLOSE current Active Document");
            doc.Close(ref objMissing, ref objMissing, ref objMissing);
            System.IO.File.Delete(strFilePath);

            //four, release current used template/doc and file 
            curLocalFilePathOfRemoteDocument = "";
            this.labelCurrentTemplateName.Label = "模板/文档: 未选择";

            updateThisAddInButtonsStatus();
        }

        /// <summary>
        /// Recomputes the five workflow buttons by first disabling all of them and then enabling
        /// each one from the login state, the UserAccessList permission flags and the current
        /// workflow state. Upload needs a template mode, and save needs a downloaded document to be
        /// tracked. While logged out it also resets the make-button label. Login and help are not
        /// touched. A SystemException leaves the buttons as far as the update had got.
        /// </summary>
        private void updateThisAddInButtonsStatus()
        {
            //note: 最好改为由服务器端返回models.user_access_list的使用状态
            //      即,一次性更新 models.user_access_list 和 models.user_template_info, 然后系统内部实现

            //先禁用所有button
            try
            {
                __utils.outputDebug("updateThisAddInButtonsStatus: begin");

                this.btnCompanySelection.Enabled = false;
                this.btnTemplateMake.Enabled = false;
                this.btnTemplateUpload.Enabled = false;
                this.btnViewCompanyData.Enabled = false;
                this.btnSaveCompanyData.Enabled = false;

                //动态激活
                if (logged_in_already == true)
                {
                    this.btnCompanySelection.Enabled = true;

                    // For example, with template_make_enabled and template_upload_enabled both
                    // true and the mode "", make is enabled but upload stays disabled until a
                    // template mode is chosen.
                    if (UserAccessList.template_make_enabled)                        
                    {
                        this.btnTemplateMake.Enabled = true;
                    }

                    if (UserAccessList.template_upload_enabled)
                    {
                        if (currentTypeTemplateToMake == "")
                        {
                            this.btnTemplateUpload.Enabled = false;
                            __utils.outputDebug("updateThisAddInButtonsStatus: DISABLE btnTemplateUpload");
                        }
                        else
                        {
                            this.btnTemplateUpload.Enabled = true;
                            __utils.outputDebug("updateThisAddInButtonsStatus: ENABLE btnTemplateUpload");
                        }
                    }

                    if (UserAccessList.view_company_data_enabled)
                    {
                        this.btnViewCompanyData.Enabled = true;
                    }

                    if (UserAccessList.save_company_data_enabled)
                    {
                        if (curLocalFilePathOfRemoteDocument == "")
                        {
                            this.btnSaveCompanyData.Enabled = false;
                            __utils.outputDebug("updateThisAddInButtonsStatus: DISABLE btnSaveCompanyData");
                        }
                        else
                        {
                            this.btnSaveCompanyData.Enabled = true;
                            __utils.outputDebug("updateThisAddInButtonsStatus: ENABLE btnSaveCompanyData");
                        }
                    }
                }
                else
                {
                    this.btnTemplateMake.Label = "制作模板";
                }

                __utils.outputDebug("updateThisAddInButtonsStatus: end");
            }
            catch (System.SystemException) 
            {

            }
        }  

        /// <summary>
        /// Runs on the thread started by downloadAndOpenRemoteTemplate. It builds the URL from the
        /// storage prefix plus UserTemplateInfo.template_url_selected and names the local file
        /// after template_name_selected plus the URL's extension. It checks that the path stays in
        /// the working folder, records the path, downloads and opens the file, and switches the
        /// make button to 添加字段. Only a WebException is caught here.
        /// </summary>
        private void startRemoteTemplateDnloadAndOpen()
        {
            string strInfo;
            WebClient http = new WebClient();
            string url = "https://storage.example/aliyun/word_muban/" + UserTemplateInfo.template_url_selected;
            strInfo = string.Format("startRemoteTemplateDnloadAndOpen: The Template URL selected is {0}", 
                url);
            __utils.outputDebug(strInfo);
            strInfo = string.Format("startRemoteTemplateDnloadAndOpen: The Template NAME selected is {0}",
                UserTemplateInfo.template_name_selected);
            __utils.outputDebug(strInfo);

            if (url != "")
            {
                string downloadName = UserTemplateInfo.template_name_selected;      //原来这里是服务器返回的名字,导致后续的SaveAs出现STREAM错误了
                // Takes the text from the last '.' to the end, including the dot. With a URL
                // ending "t1.docx" and the name "A", the path is strRunDir + "\A.docx".
                string strFileExt = url.Substring(url.LastIndexOf("."), url.Length - url.LastIndexOf(".") );
                string path = strRunDir +"\\" + downloadName + strFileExt;      //文件的扩展名需要是docx

                // The file name comes from server data, so a name such as "..\x" would resolve to
                // "C:\x.docx"; that path is rejected before anything is downloaded.
                if (!isPathInsideRunDir(path))
                {
                    MessageBox.Show("模板名称无效!", "ERROR");
                    return;
                }

                curLocalFilePathOfRemoteTemplate = path;
                strInfo = string.Format("startRemoteTemplateDnloadAndOpen: The Current Local File of Remote Template is {0}",
                    curLocalFilePathOfRemoteTemplate);
                __utils.outputDebug(strInfo);

                try // 将文件保存到指定的路径
                {
                    http.DownloadFile(url, path);
                    openRemoteTemplate();
                    // templateMakeStageHandler also sets this label right after starting the
                    // thread, so it is already 添加字段 by the time this line runs.
                    this.btnTemplateMake.Label = "添加字段";
                }
                catch (System.Net.WebException we)
                {
                    MessageBox.Show(we.Message, "ERROR");
                }
            }
        }

        /// <summary>
        /// Runs on the thread started by downloadAndOpenDocument. It downloads the selected company
        /// document into the working folder, opens it, and fills each rich-text content control
        /// with the company's value for its placeholder display name, writing "" when there is no
        /// match. Errors during filling are shown but leave the document open and tracked. It ends
        /// with a button refresh on every path, including a rejected file name.
        /// </summary>
        private void startDocumentDnloadAndOpen()
        {
            string strInfo;
            WebClient http = new WebClient();
            string url = "https://storage.example/aliyun/word_muban/" + UserTemplateInfo.document_url_selected;
            strInfo = string.Format("startDocumentDnloadAndOpen: The Document URL selected is {0}",
                url);
            __utils.outputDebug(strInfo);
            strInfo = string.Format("startDocumentDnloadAndOpen: The Document NAME selected is {0}",
                UserTemplateInfo.document_name_selected);
            __utils.outputDebug(strInfo);

            if (url != "")
            {
                string downloadName = UserTemplateInfo.document_name_selected;      //原来这里是服务器返回的名字,导致后续的SaveAs出现STREAM错误了
                string strFileExt = url.Substring(url.LastIndexOf("."), url.Length - url.LastIndexOf("."));
                string path = strRunDir + "\\" + downloadName + strFileExt;      //文件的扩展名需要是docx

                if (!isPathInsideRunDir(path))
                {
                    MessageBox.Show("文档名称无效!", "ERROR");
                    updateThisAddInButtonsStatus();
                    return;
                }

                // This is set before the download, so it remains set when DownloadFile throws, and
                // the refresh at the end then reflects a tracked document.
                curLocalFilePathOfRemoteDocument = path;
                strInfo = string.Format("startDocumentDnloadAndOpen: The Current Local File of Remote Document is {0}",
                    curLocalFilePathOfRemoteDocument);
                __utils.outputDebug(strInfo);

                try // 将文件保存到指定的路径
                {
                    http.DownloadFile(url, path);
                    openRemoteDocument();

                    //填充该公司的field,到document中
                    try
                    {
                        FieldNameConnector fieldNameConnector = new FieldNameConnector();
                        fieldNameConnector.QueryFieldsInfo();
                        List<string> fieldTitleList = fieldNameConnector.getFieldTitles();
                        List<string> fieldNameList = fieldNameConnector.getFieldNames();
                        List<string> fieldDisplayNameList = fieldNameConnector.getFieldDisplayNames();

                        FieldValueConnector fieldValueConnector = new FieldValueConnector();
                        uint uCompanyId = (uint)Int32.Parse(CurrentUserCompanySelection.company_id_selected);
                        List<string> fieldValueList = fieldValueConnector.QueryFieldValues(uCompanyId, fieldNameList);

                        // Pairs display names with values by index for the trace only. If the
                        // value list is shorter or null, the exception is caught by the handler
                        // below and shown.
                        int i = 0;
                        foreach (var item in fieldDisplayNameList)
                        {
                            strInfo = string.Format("startDocumentDnloadAndOpen: {0}(Field DisplayName) <-> {1}(Field Value)", item, fieldValueList[i++]);
                            __utils.outputDebug(strInfo);
                        }

                        Microsoft.Office.Interop.Word.Document doc = Globals.ThisAddIn.Application.ActiveDocument;
                        int iContentControlCnt = doc.ContentControls.Count;
                        strInfo = string.Format("startDocumentDnloadAndOpen: The current Document contentControls Count is {0}", iContentControlCnt);
                        __utils.outputDebug(strInfo);

                        if (iContentControlCnt > 0)
                        {
                            foreach (Microsoft.Office.Interop.Word.ContentControl control in doc.ContentControls)
                            {
                                if (control.Type == WdContentControlType.wdContentControlRichText)
                                {
                                    BuildingBlock curControlDisplayName = control.PlaceholderText; 
                                   
                                    strInfo = string.Format("startDocumentDnloadAndOpen: The current Control PlaceholderText(Field DisplayName) is {0}", curControlDisplayName.Value);
                                    __utils.outputDebug(strInfo);

                                    string curControlValue = getCurCompanyFieldValueByFieldDisplayName(curControlDisplayName.Value, fieldDisplayNameList,
                                        fieldValueList);     
                 
                                    strInfo = string.Format("startDocumentDnloadAndOpen: The current Control Value(Field Value) is {0}", curControlValue);
                                    __utils.outputDebug(strInfo);
                                    
                                    Range curControlRange = control.Range;
                                    // Assigning Range.Text replaces the control's whole content
                                    // with the company value.
                                    curControlRange.Text = curControlValue;
                                }
                            }
                        }
                    }
                    catch (System.Exception eq)
                    {
                        MessageBox.Show(eq.Message, "ERROR");
                    }

                }
                catch (System.Net.WebException we)
                {
                    MessageBox.Show(we.Message, "ERROR");
                }
            }

            updateThisAddInButtonsStatus();
        }

        /// <summary>
        /// Both paths are normalised with GetFullPath so ".." segments are resolved before
        /// comparing. The trailing backslash on the base stops a sibling such as "C:\tornelorX\a"
        /// from passing a plain prefix test. The comparison ignores case, matching Windows path
        /// rules. Any exception, for example from invalid path characters, yields false.
        /// </summary>
        private static bool isPathInsideRunDir(string path)
        {
            try
            {
                string baseDir = System.IO.Path.GetFullPath(strRunDir).TrimEnd('\\') + "\\";
                string fullPath = System.IO.Path.GetFullPath(path);
                return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Rejects an empty template URL, then starts the download on a new thread and returns at
        /// once, so the caller goes on before the template is open.
        /// </summary>
        private void downloadAndOpenRemoteTemplate()
        {
            if (string.IsNullOrEmpty(UserTemplateInfo.template_url_selected))
            {
                MessageBox.Show("请首先选择模板!");
                return;
            }
            //在新的线程中执行
            System.Threading.Thread newThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.startRemoteTemplateDnloadAndOpen));
            newThread.Start();                        
        }

        /// <summary>
        /// Rejects an empty document URL, then starts the download on a new thread and returns at
        /// once, as the template version does.
        /// </summary>
        private void downloadAndOpenDocument()
        {
            if (string.IsNullOrEmpty(UserTemplateInfo.document_url_selected))
            {
                MessageBox.Show("请首先选择文档!");
                return;
            }
            //在新的线程中执行
            System.Threading.Thread newThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.startDocumentDnloadAndOpen));
            newThread.Start();
        }

        /// <summary>
        /// Linear search that returns the value at the first index whose display name matches, or
        /// "" when none does. It relies on the two lists being index-aligned.
        /// </summary>
        private string getCurCompanyFieldValueByFieldDisplayName(string strDisplayName, List<string> fieldDisplayNameList,
            List<string> fieldValueList)
        {
            for (int i = 0; i < fieldDisplayNameList.Count; ++i)
            {
                if (fieldDisplayNameList[i] == strDisplayName)
                {
                    return fieldValueList[i];
                }
            }
            return "";
        }

        /// <summary>
        /// Updates the caller's list in place at the first matching index; with no match the list
        /// is left unchanged.
        /// </summary>
        private void setCurCompanyFieldValueByFieldDisplayName(string strDisplayName, string strNewFieldValue,
            List<string> fieldDisplayNameList, List<string> fieldValueList)
        {
            for (int i = 0; i < fieldDisplayNameList.Count; ++i)
            {
                if (fieldDisplayNameList[i] == strDisplayName)
                {
                    fieldValueList[i] = strNewFieldValue;
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the downloaded template with default options for every other Open argument; an
        /// empty path is skipped and failures are shown, not thrown.
        /// </summary>
        private void openRemoteTemplate()
        {
            Documents documents = Globals.ThisAddIn.Application.Documents;
            string strFilePath = curLocalFilePathOfRemoteTemplate;
            if (strFilePath != "")
            {
                try
                {
                    object objFilePath = strFilePath;
                    object objMissing = System.Type.Missing;

                    documents.Open(ref objFilePath, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing);
                }
                catch (System.Exception we)
                {
                    MessageBox.Show(we.Message, "ERROR");
                }
            }
        }

        /// <summary>
        /// Opens the downloaded company document the same way; startDocumentDnloadAndOpen then
        /// treats the active document as this file.
        /// </summary>
        private void openRemoteDocument()
        {
            Documents documents = Globals.ThisAddIn.Application.Documents;
            string strFilePath = curLocalFilePathOfRemoteDocument;
            if (strFilePath != "")
            {
                try
                {
                    object objFilePath = strFilePath;
                    object objMissing = System.Type.Missing;

                    documents.Open(ref objFilePath, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing);
                }
                catch (System.Exception we)
                {
                    MessageBox.Show(we.Message, "ERROR");
                }
            }
        }

        /// <summary>
        /// Closes the active document without passing a SaveChanges option and ignores any error,
        /// such as there being no document. It then opens the user's chosen file in place from
        /// curLocalFilePathOfLocalTemplate.
        /// </summary>
        private void OpenLocalTemplateHandler()
        {
            //first, close current activedocument
            try{
                object objMissingTemp = System.Type.Missing;
                Microsoft.Office.Interop.Word.Document curDocTemp = Globals.ThisAddIn.Application.ActiveDocument;
                __utils.outputDebug("OpenLocalTemplateHandler: to CLOSE current Active Document");
                curDocTemp.Close(ref objMissingTemp, ref objMissingTemp, ref objMissingTemp);
            }
            catch(System.Exception){             
            }

            Documents documents = Globals.ThisAddIn.Application.Documents;
            string strFilePath = curLocalFilePathOfLocalTemplate;
            if (strFilePath != "")
            {
                try
                {
                    object objFilePath = strFilePath;
                    object objMissing = System.Type.Missing;

                    documents.Open(ref objFilePath, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                                    ref objMissing, ref objMissing, ref objMissing, ref objMissing);
                }
                catch (System.Exception we)
                {
                    MessageBox.Show(we.Message, "ERROR");
                }
            }
        }

        /// <summary>
        /// Asks which kind of template to make and prepares it. NEW_LOCAL_TEMPLATE creates a blank
        /// document, OPEN_LOCAL_TEMPLATE opens a user-picked file, and OPEN_REMOTE_TEMPLATE lets
        /// the user pick a server template and starts its download. A cancel in any dialog returns
        /// without touching the mode or the label. For the remote case the mode is set before the
        /// asynchronous download, so it stays set if the download fails.
        /// </summary>
        private void templateMakeStageHandler()
        {
            FormTypeSelectionTemplateMake f = new FormTypeSelectionTemplateMake();
            f.CreateControl();
            f.StartPosition = FormStartPosition.CenterParent;
            if (f.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            if (f.templateOperationType == "NEW_LOCAL_TEMPLATE")
            {
                currentTypeTemplateToMake = "NEW_LOCAL_TEMPLATE";
                newLocalTemplateHandler();
            }
            else if (f.templateOperationType == "OPEN_LOCAL_TEMPLATE")
            {
                FormLocalFileSelection LocalFileSelectionForm = new FormLocalFileSelection();
                LocalFileSelectionForm.CreateControl();
                LocalFileSelectionForm.StartPosition = FormStartPosition.CenterParent;
                if (LocalFileSelectionForm.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                currentTypeTemplateToMake = "OPEN_LOCAL_TEMPLATE";
                curLocalFilePathOfLocalTemplate = LocalFileSelectionForm.local_template_name;
                this.labelCurrentTemplateName.Label = "模板: " + System.IO.Path.GetFileName(curLocalFilePathOfLocalTemplate);

                OpenLocalTemplateHandler();
            }
            else if (f.templateOperationType == "OPEN_REMOTE_TEMPLATE")
            {      
                FormTemplateSelection TemplateSelectionForm = new FormTemplateSelection();
                if (TemplateSelectionForm.LoadTemplatesAvailable() == false)
                {
                    return;
                }

                TemplateSelectionForm.CreateControl();
                TemplateSelectionForm.StartPosition = FormStartPosition.CenterParent;
                if (TemplateSelectionForm.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                currentTypeTemplateToMake = "OPEN_REMOTE_TEMPLATE";
                string strTemplateName = TemplateSelectionForm.GetTemplateSelected();
                currentRemoteTemplateNameSelected = strTemplateName;
                this.labelCurrentTemplateName.Label = "模板: " + currentRemoteTemplateNameSelected;
                
                downloadAndOpenRemoteTemplate();
            }

            this.btnTemplateMake.Label = "添加字段";
        }

        /// <summary>
        /// Lets the user pick a field and inserts it at the current selection; cancelling inserts
        /// nothing.
        /// </summary>
        private void templateFieldSelectionStageHandler()
        {
            FormFieldSelection f = new FormFieldSelection();
            f.CreateControl();
            f.StartPosition = FormStartPosition.CenterParent;
            if (f.ShowDialog() == DialogResult.OK)
            {
                string strFieldTitle = f.GetFieldTitleSelected();
                string strDisplayName = f.GetFieldDisplayNameSelected();

                string strInfo = string.Format("templateFieldSelectionStageHandler: Insert Field-> Field Display Name is {0}", strDisplayName);
                __utils.outputDebug(strInfo);
                insertFieldName(strFieldTitle, strDisplayName);
            }
        }

        /// <summary>
        /// The placeholder text set here is the key that startDocumentDnloadAndOpen and
        /// saveCompanyDataHandler use to find the field's value, so it must equal the field's
        /// display name.
        /// </summary>
        private void insertFieldName(string strFieldTitle, string strDisplayName)
        {
            //在当前选择处插入 rich-text content control: 占位文本为字段显示名, 标题为字段标题
            object objRange = Globals.ThisAddIn.Application.Selection.Range;
            Microsoft.Office.Interop.Word.ContentControl control = Globals.ThisAddIn.Application.ActiveDocument.ContentControls.Add(
                WdContentControlType.wdContentControlRichText, ref objRange);
            control.Title = strFieldTitle;
            control.SetPlaceholderText(Text: strDisplayName);
        }

        /// <summary>
        /// Closes the active document, ignoring errors, and adds a blank document. The new document
        /// becomes the active one that NewLocalTemplateUploadHandler later saves and uploads.
        /// </summary>
        private void newLocalTemplateHandler()
        {
            string strInfo;
            //firstly, to check the active Document
            Documents AllDocs = Globals.ThisAddIn.Application.Documents;
            strInfo = string.Format("newLocalTemplateHandler: the Documents Count is {0}", AllDocs.Count);
            __utils.outputDebug(strInfo);

            try
            {
                if (AllDocs.Count > 0)
                {
                    Microsoft.Office.Interop.Word.Document doc = Globals.ThisAddIn.Application.ActiveDocument;                 
                    __utils.outputDebug("newLocalTemplateHandler: To CLOSE the current Active Document!");
                    object objMissing = System.Type.Missing;
                    doc.Close(ref objMissing, ref objMissing, ref objMissing);
                }
            }
            catch (System.Exception)
            {
            }

            //secondly, to new word document and open it.
            try
            {
                object ipTemplate = System.Type.Missing;
                object ipNewTemplate = System.Type.Missing;
                object ipDocumentType = WdNewDocumentType.wdNewBlankDocument;
                object ipVisible = System.Type.Missing;
                AllDocs.Add(ref ipTemplate, ref ipNewTemplate, ref ipDocumentType, ref ipVisible);
            }
            catch (System.Exception we)
            {
                MessageBox.Show(we.Message, "ERROR");
            }
        }

        /// <summary>
        /// Asks what to do with the open company document. Yes runs saveCompanyDataHandler and
        /// returns true only if it cleared curLocalFilePathOfRemoteDocument. No closes the document
        /// without saving, deletes the downloaded file and clears the path. Any other result
        /// returns false so the caller aborts.
        /// </summary>
        private bool currentActiveDocPreHandler()
        {
            string strInfo;

            strInfo = string.Format("currentActiveDocPreHandler: the curLocalFilePathOfRemoteDocument is {0}",
                       curLocalFilePathOfRemoteDocument);
            __utils.outputDebug(strInfo);

            FormOpenedDocumentOperation f = new FormOpenedDocumentOperation();
            f.CreateControl();
            f.StartPosition = FormStartPosition.CenterParent;
            DialogResult dlgRslt = f.ShowDialog();
            if (dlgRslt == DialogResult.Yes)
            {
                saveCompanyDataHandler();
                if (curLocalFilePathOfRemoteDocument != "")
                {
                    //保存失败, 文档保持打开
                    return false;
                }
            }
            else if (dlgRslt == DialogResult.No)
            {
                closeCurrentDocumentWithoutSave(true);
                curLocalFilePathOfRemoteDocument = "";
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves an open template before other work. A new local template is closed without
        /// saving or deleting and the mode is reset. For an opened template the user is asked by
        /// name: Yes uploads it through TemplateUpdateHandler, and No closes it without saving.
        /// Cancel returns false.
        /// </summary>
        private bool currentActiveTemplatePreHandler()
        {
            string strInfo;

            //check type of current template
            strInfo = string.Format("currentActiveTemplatePreHandler: the currentTypeTemplateToMake is {0}", 
                currentTypeTemplateToMake);
            __utils.outputDebug(strInfo);

            if (currentTypeTemplateToMake == "NEW_LOCAL_TEMPLATE")
            {
                //close the document
                closeCurrentDocumentWithoutSave(false);

                //reset the template relatives
                currentTypeTemplateToMake = "";
                this.btnTemplateMake.Label = "制作模板";
            }
            else 
            {
                //NOTE: has already opened template or remote template
                                
                string strTemplateName = "";
                      
                if (currentTypeTemplateToMake == "OPEN_LOCAL_TEMPLATE")
                {
                    //从tkg_muban/05_CN0519.docx中获取05_CN0519.docx
                    strTemplateName = curLocalFilePathOfLocalTemplate.Substring(curLocalFilePathOfLocalTemplate.LastIndexOf("\\") + 1);
                }
                else
                {                    
                    strTemplateName = UserTemplateInfo.template_name_selected;
                }

                FormOpenedTemplateOperation f = new FormOpenedTemplateOperation(strTemplateName);
                f.CreateControl();
                f.StartPosition = FormStartPosition.CenterParent;
                DialogResult dlgRslt = f.ShowDialog();
                if (dlgRslt == DialogResult.Yes)
                {
                    TemplateUpdateHandler();

                    //reset the template relatives
                    currentTypeTemplateToMake = "";
                    this.btnTemplateMake.Label = "制作模板";
                }
                else if (dlgRslt == DialogResult.No)
                {
                    //关闭
                    bool bDelete = currentTypeTemplateToMake != "OPEN_LOCAL_TEMPLATE";
                    closeCurrentDocumentWithoutSave(bDelete);

                    //reset the template relatives
                    currentTypeTemplateToMake = "";
                    this.btnTemplateMake.Label = "制作模板";
                }
                else
                {
                    return false;
                }
            }      
            
            return true;
        }

        /// <summary>
        /// Gatekeeper run before most actions. With no open documents it returns true. With
        /// documents open but no template mode and no tracked downloaded document, it closes the
        /// active document without saving or deleting and returns true. Otherwise it hands off to
        /// the template handler, which takes priority, or to the document handler, and returns its
        /// answer; false tells the caller to abort.
        /// </summary>
        private bool currentActiveTemplateOrDocPreHandler()
        {
            string strInfo;

            Documents AllDocs = Globals.ThisAddIn.Application.Documents;
            strInfo = string.Format("currentActiveTemplateOrDocPreHandler: the Documents Count is {0}", AllDocs.Count);
            __utils.outputDebug(strInfo);

            if (AllDocs.Count > 0)
            {
                //check the active documents
                strInfo = string.Format("currentActiveTemplateOrDocPreHandler: the currentTypeTemplateToMake is {0}",
                    currentTypeTemplateToMake);
                __utils.outputDebug(strInfo);

                strInfo = string.Format("currentActiveTemplateOrDocPreHandler: the curLocalFilePathOfRemoteDocument is {0}",
                    curLocalFilePathOfRemoteDocument);
                __utils.outputDebug(strInfo);
 
                // Only the active document is closed here; any other open windows stay as they
                // are.
                if (currentTypeTemplateToMake == "" && curLocalFilePathOfRemoteDocument == "")
                {
                    //直接关闭
                    closeCurrentDocumentWithoutSave(false);
                }
                else
                {
                    bool rtnCode = false;

                    //prompt the message box                   
                    if (currentTypeTemplateToMake != "")
                    {
                        __utils.outputDebug("-------------------- CURRENT ACTIVE TEMPLATE OPERATION: begin --------------------");
                        rtnCode = currentActiveTemplatePreHandler();
                        __utils.outputDebug("-------------------- CURRENT ACTIVE TEMPLATE OPERATION: end --------------------");
                    }
                    else if (curLocalFilePathOfRemoteDocument != "")
                    {
                        __utils.outputDebug("-------------------- CURRENT ACTIVE DOCUMENT OPERATION: begin --------------------");
                        rtnCode = currentActiveDocPreHandler();
                        __utils.outputDebug("-------------------- CURRENT ACTIVE DOCUMENT OPERATION: end --------------------");
                    }
 
                    return rtnCode;
                }
            }

            return true;
        }

        /// <summary>
        /// Closes the active document discarding changes and optionally deletes its file. FullName
        /// is read before Close because the path is needed afterwards. ActiveDocument is read
        /// outside the try, so with no open document that exception reaches the caller, while
        /// errors from Close or Delete are swallowed.
        /// </summary>
        private void closeCurrentDocumentWithoutSave(bool bDelete)
        {
            string strInfo;
            Microsoft.Office.Interop.Word.Document curDocTemp = Globals.ThisAddIn.Application.ActiveDocument;
            strInfo = string.Format("closeCurrentDocumentWithoutSave: the Active Document Full Name is {0}", curDocTemp.FullName);
            __utils.outputDebug(strInfo);

            string strFilePath = curDocTemp.FullName;
            try
            {
                object objMissing = System.Type.Missing;
                object saveChanges = WdSaveOptions.wdDoNotSaveChanges;
                object originalFormat = objMissing;
                object routeDocument = objMissing;
                curDocTemp.Close(ref saveChanges, ref originalFormat, ref routeDocument);
                if (bDelete)
                {
                    //若进入该分支,说明该文档是通过平台下载到本地的远程文档,故,需要删除;若是用户打开的文档,则无需删除
                    strInfo = string.Format("closeCurrentDocumentWithoutSave: DO delete file {0}", strFilePath);
                    __utils.outputDebug(strInfo);
                    System.IO.File.Delete(strFilePath);
                }
                else
                {
                    strInfo = string.Format("closeCurrentDocumentWithoutSave: DO NOT delete file {0}", strFilePath);
                    __utils.outputDebug(strInfo);
                }

            }
            catch (System.Exception)
            {
            }
        }
        
    }
}
