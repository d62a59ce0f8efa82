/*
 * Shows a three-level tree (alert types, then subtypes under each type, then the templates for
 * that pair) and previews the selected template's RTF in a read-only box. The tree is filled when
 * the form is first shown, and LoadTemplates rebuilds it from the business layer each time. Add,
 * edit, copy and double-click open a Template dialog whose DataChanged event reloads the tree and
 * reselects the node stored in SelectedNode. OK stores the chosen template in
 * DataChangedEventArgs.Data only when its alert type matches the type given to the constructor.
 * The fields SelectedNode, template and IsEmailType carry state between the action handlers and
 * the reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Core = Zalviria.Win.Core;
using Zalviria.Logging;

using AEAlert = Zalviria.Alert.Common.Enumerations;
using AEA = Zalviria.Alert.Common.Entites;
using AA = Zalviria.Alert.Console.APP;
using AP = Zalviria.Alert.Console.APP.Properties;
using ABMA = Zalviria.Alert.Console.BAL;
using Zalviria.Win.Core.Controls.Forms;

namespace Zalviria.Alert.Console.APP.Forms
{
    internal partial class TemplateBrowser : FormBase
    {
        /// <summary>
        /// The alert type a chosen template must have; btnOk_Click compares against it. With the
        /// parameterless constructor it keeps the enum's default value.
        /// </summary>
        private AEAlert.AlertType AlertType;
        /// <summary>
        /// Node to reselect after a reload. Because LoadTemplates clears the tree, this refers to a
        /// node of the old tree, so ExpandSelectedNode matches by text or template ID rather than
        /// by reference.
        /// </summary>
        TreeNode SelectedNode = null;
        /// <summary>
        /// Template to preselect on the first load; LoadTemplates sets it to null once matched, so
        /// later reloads do not jump back to it.
        /// </summary>
        AEA.ETemplate template = null;
        /// <summary>
        /// Picks the root Template_DataChanged searches after a reload: Nodes[0] when true,
        /// Nodes[1] otherwise. Each handler that opens the Template dialog sets it from the
        /// template's alert type.
        /// </summary>
        bool IsEmailType = true;
        public TemplateBrowser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The template argument only drives preselection during the first load; type is the
        /// required alert type checked on OK.
        /// </summary>
        public TemplateBrowser(AEAlert.AlertType type, AEA.ETemplate template)
        {
            InitializeComponent();
            this.template = template;
            this.AlertType = type;
        }

        #region Methods
        /// <summary>
        /// Walks parentNode and all its descendants depth-first, selecting and expanding the node
        /// equivalent to SelectedNode. A root or subtype is matched by its text, and a template
        /// node by the ID of its tagged entity, since the rebuilt tree holds new node objects. The
        /// walk does not stop at a match.
        /// </summary>
        private void ExpandSelectedNode(TreeNode parentNode)
        {
            if (SelectedNode != null)
            {
                // For a root or subtype match only the text is compared, so which root the walk
                // starts from limits the match to that root's subtypes.
                if (SelectedNode.Level == 0 || SelectedNode.Level == 1)
                {
                    if (parentNode.Text == SelectedNode.Text)
                    {
                        rtxtTemplate.Clear();
                        trvTemplate.SelectedNode = parentNode;
                        parentNode.Expand();
                    }
                }
                else
                {
                    // Only level-2 nodes carry ETemplate tags; upper levels hold enum values, so
                    // this check keeps the casts below valid.
                    if (parentNode.Level == 2)
                    {
                        AEA.ETemplate selectedeEntry = (AEA.ETemplate)SelectedNode.Tag;
                        AEA.ETemplate parentEntry = (AEA.ETemplate)parentNode.Tag;
                        if (parentEntry.ID == selectedeEntry.ID)
                        {
                            trvTemplate.SelectedNode = parentNode;
                            rtxtTemplate.Rtf = parentEntry.Format;
                            parentNode.Expand();
                        }
                    }
                }
            }

            foreach (TreeNode item in parentNode.Nodes)
            {
                ExpandSelectedNode(item);
            }
        }

        /// <summary>
        /// Clears the tree and rebuilds it. Every subtype is added under every alert type, and
        /// templates are listed once per type and subtype pair, so 2 types and 3 subtypes give 6
        /// List calls. If the initial template is found, it is selected and expanded as it is
        /// added.
        /// </summary>
        private void LoadTemplates()
        {
            trvTemplate.Nodes.Clear();

            List<KeyValuePair<AEAlert.AlertType, string>> alertTypes = null;
            List<KeyValuePair<AEAlert.AlertSubType, string>> alertSubtypes = null;
            List<AEA.ETemplate> templates = null;
            // The manager is disposed as soon as both lists are read; the lists are used
            // afterwards.
            using (ABMA.AlertManager manager = new ABMA.AlertManager())
            {
                alertTypes = manager.Alertype;
                alertSubtypes = manager.AlertSubType;
            }

            foreach (KeyValuePair<AEAlert.AlertType, string> alertType in alertTypes)
            {
                TreeNode alertTypeNode = trvTemplate.Nodes.Add(alertType.Value);
                alertTypeNode.Tag = alertType.Key;
                foreach (KeyValuePair<AEAlert.AlertSubType, string> subtype in alertSubtypes)
                {
                    TreeNode alertSubtypeNode = alertTypeNode.Nodes.Add(subtype.Value);
                    alertSubtypeNode.Tag = subtype.Key;
                    using (ABMA.Template bmaTemplate = new ABMA.Template())
                    {
                        // Both keys are cast to byte for the List call.
                        templates = bmaTemplate.List((byte)alertType.Key, (byte)subtype.Key);
                    }

                    // This loop variable shadows the field, so the field is reached through
                    // this.template below.
                    foreach (AEA.ETemplate template in templates)
                    {
                        TreeNode templateNode = alertSubtypeNode.Nodes.Add(template.Name);
                        templateNode.Tag = template;
                        if (this.template != null)
                        {
                            if (this.template.ID == template.ID)
                            {
                                SelectedNode = templateNode;
                                ExpandSelectedNode(templateNode);
                                // Cleared so the preselection happens only once.
                                this.template = null;
                            }
                        }
                    }
                }
                // Each root is expanded after its subtypes are added; subtypes stay collapsed
                // unless ExpandSelectedNode expanded them.
                alertTypeNode.Expand();
            }

        }

        private void LoadData()
        {
            LoadTemplates();
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs when the Template dialog reports a save: marks this form's data as updated,
        /// rebuilds the tree, then reselects the remembered node under the root chosen by
        /// IsEmailType.
        /// </summary>
        private void Template_DataChanged(object sender, DataChangedEventArgs e)
        {
            try
            {
                DataUpdated = true;
                LoadTemplates();
                ExpandSelectedNode(this.IsEmailType ? trvTemplate.Nodes[0] : trvTemplate.Nodes[1]);
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Only sets the title; the data is loaded in the Shown handler.
        /// </summary>
        private void TemplateBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = AP.Resources.TemplateBrowser;
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Loads the tree after the form is first displayed; any failure is logged and shown
        /// instead of propagating.
        /// </summary>
        private void TemplateBrowser_Shown(object sender, EventArgs e)
        {
            try
            {
                LoadData();
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// A non-blank preview is the test for a template being selected, because AfterSelect
        /// clears the preview for roots and subtypes. With a subtype selected the text is empty, so
        /// the form closes without setting Data.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(rtxtTemplate.Text.Trim()))
                {
                    AEA.ETemplate selectedEntry = (AEA.ETemplate)trvTemplate.SelectedNode.Tag;
                    // A template of another alert type keeps the form open after the message.
                    if (AlertType != (AEAlert.AlertType)selectedEntry.Alerttype)
                    {
                        ShowInformation(AP.Resources.ValidationInvalidTemplate);
                        return;
                    }
                    // Flags the form as updated and stores the selected entry in
                    // DataChangedEventArgs.Data before closing.
                    DataUpdated = true;
                    DataChangedEventArgs.Data = selectedEntry;
                }

                this.Close();

            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Roots and subtypes clear the preview; a template node shows its Format string as RTF.
        /// </summary>
        private void trvTemplate_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Level == 0 || e.Node.Level == 1)
                {
                    rtxtTemplate.Clear();
                }
                else
                {
                    AEA.ETemplate entry = (AEA.ETemplate)e.Node.Tag;
                    rtxtTemplate.Rtf = entry.Format;
                }
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Add is enabled only on subtype nodes by cmnuTemplate_Opening, so the parent's tag
        /// supplies the alert type and the node's own tag the subtype of the new template.
        /// </summary>
        private void cmnuAddTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                if (trvTemplate.SelectedNode == null) return;

                AEA.ETemplate template = new AEA.ETemplate();
                template.Alerttype = (AEAlert.AlertType)trvTemplate.SelectedNode.Parent.Tag;
                template.AlertSubtype = (AEAlert.AlertSubType)trvTemplate.SelectedNode.Tag;

                // Remembering the subtype node lets Template_DataChanged reselect and expand it by
                // text after the save.
                SelectedNode = trvTemplate.SelectedNode;
                IsEmailType = (template.Alerttype == AEAlert.AlertType.Email);

                using (Template frmTemplate = new Template(template))
                {
                    frmTemplate.DataChanged += new DataChangedEventHandler(Template_DataChanged);
                    frmTemplate.ShowDialog();
                }
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Opens the dialog on the existing entity from the node's tag; after a save the reload
        /// reselects it by ID.
        /// </summary>
        private void cmnuEditTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                if (trvTemplate.SelectedNode == null || trvTemplate.SelectedNode.Tag == null) return;

                AEA.ETemplate template = (AEA.ETemplate)trvTemplate.SelectedNode.Tag;

                SelectedNode = trvTemplate.SelectedNode;
                IsEmailType = (template.Alerttype == AEAlert.AlertType.Email);

                using (Template frmTemplate = new Template(template))
                {
                    frmTemplate.DataChanged += new DataChangedEventHandler(Template_DataChanged);
                    frmTemplate.ShowDialog();
                }
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Deletes a level-2 template unless it is flagged as in use, in which case a warning
        /// naming it is shown. The node is removed after the business-layer delete, without
        /// reloading the tree.
        /// </summary>
        private void cmnuDeleteTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                if (trvTemplate.SelectedNode == null || trvTemplate.SelectedNode.Tag == null) return;

                AEA.ETemplate template = (AEA.ETemplate)trvTemplate.SelectedNode.Tag;

                if (template.BeingUsed)
                {
                    ShowWarning(string.Format(AP.Resources.TemplateIsBeingUsed,template.Name));
                    return;
                }

                using (ABMA.Template bmaTemplate = new ABMA.Template())
                {
                    bmaTemplate.Delete(template.ID);
                    trvTemplate.Nodes.Remove(trvTemplate.SelectedNode);
                }
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Rebuilds the tree without restoring a selection, since the preselect field is already
        /// null after the first load.
        /// </summary>
        private void cmnuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                LoadTemplates();
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Builds a new template with ID 0 carrying the source's type, subtype and format, and its
        /// name plus " - Copy", so "Welcome" becomes "Welcome - Copy". SelectedNode is the source
        /// node, so after a save the reload reselects the source by its ID.
        /// </summary>
        private void cmnuCreateCopy_Click(object sender, EventArgs e)
        {
            try
            {
                if (trvTemplate.SelectedNode == null || trvTemplate.SelectedNode.Tag == null) return;

                AEA.ETemplate template = (AEA.ETemplate)trvTemplate.SelectedNode.Tag;

                SelectedNode = trvTemplate.SelectedNode;

                AEA.ETemplate copyTemplate = new AEA.ETemplate();
                copyTemplate.Alerttype = template.Alerttype;
                copyTemplate.AlertSubtype = template.AlertSubtype;
                copyTemplate.Name = template.Name + " - Copy";
                copyTemplate.Format = template.Format;
                copyTemplate.ID = 0;

                IsEmailType = (template.Alerttype == AEAlert.AlertType.Email);

                using (Template frmTemplate = new Template(copyTemplate))
                {
                    frmTemplate.DataChanged += new DataChangedEventHandler(Template_DataChanged);
                    frmTemplate.ShowDialog();
                }
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Sets menu items by the selected node's level: templates allow copy, plus edit and delete
        /// unless the node text is "Default"; subtypes allow only Add; roots allow nothing. With no
        /// selection the items keep their previous state.
        /// </summary>
        private void cmnuTemplate_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (trvTemplate.SelectedNode == null) return;

                if (trvTemplate.SelectedNode.Level == 2)
                {
                    cmnuEditTemplate.Enabled = true;
                    cmnuCreateCopy.Enabled = true;
                    cmnuDeleteTemplate.Enabled = cmnuEditTemplate.Enabled = trvTemplate.SelectedNode.Text == "Default" ? false : true;
                }
                else
                {
                    cmnuDeleteTemplate.Enabled = false;
                    cmnuEditTemplate.Enabled = false;
                    cmnuCreateCopy.Enabled = false;
                }

                if (trvTemplate.SelectedNode.Level == 1)
                {
                    cmnuAddTemplate.Enabled = true;
                }
                else
                {
                    cmnuAddTemplate.Enabled = false;
                }

            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }

        /// <summary>
        /// Same as Edit, but only for level-2 nodes not named "Default"; other nodes ignore the
        /// double-click.
        /// </summary>
        private void trvTemplate_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (trvTemplate.SelectedNode == null || trvTemplate.SelectedNode.Tag == null) return;

                if (trvTemplate.SelectedNode.Level == 2)
                {
                    AEA.ETemplate template = (AEA.ETemplate)trvTemplate.SelectedNode.Tag;

                    if (template.Name == "Default") return;

                    SelectedNode = trvTemplate.SelectedNode;
                    IsEmailType = (template.Alerttype == AEAlert.AlertType.Email);

                    using (Template frmTemplate = new Template(template))
                    {
                        frmTemplate.DataChanged += new DataChangedEventHandler(Template_DataChanged);
                        frmTemplate.ShowDialog();
                    }
                }
            }
            catch (Core.Exceptions.BusinessException exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
            catch (Exception exc)
            {
                LogHelper.WriteLog(exc);
                ShowError(exc);
            }
        }
        #endregion
    }
}
