/*
 * Lets the user tick which features to use, with buttons for all, none and undo. The tree list is
 * bound through BSrc to a FeatureList and shows one checkbox per top-level node, keyed by its
 * Value. SetChosenFeatures must run before any button or check event, because styleControls reads
 * initialChoices. Each edit replaces or changes chosenFeatures, then re-syncs the checkboxes and
 * the Undo button.
 */
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Renraro.AddIn.Office.SearchPanel
{
    public partial class FeatureSelector : UserControl
    {
        /// <summary>
        /// Snapshot taken by SetChosenFeatures; Undo restores it, and the Undo button is enabled
        /// only while chosenFeatures differs from it.
        /// </summary>
        private FeatureList initialChoices;
        private FeatureList chosenFeatures;                

        public FeatureSelector()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public void SetChosenFeatures(FeatureList featureList)
        {
            // Two separate deep copies, so later edits to chosenFeatures neither alter the undo
            // baseline nor the caller's list.
            initialChoices = featureList.DeepCopy();
            chosenFeatures = featureList.DeepCopy();
            selectFromList();
            styleControls();
        }

        /// <summary>
        /// Pushes chosenFeatures onto the checkboxes: each node is ticked when chosenFeatures is
        /// null, otherwise only when the list contains a Feature built from the node's Value alone.
        /// </summary>
        private void selectFromList()
        {
            foreach (TreeListNode node in list.Nodes)
            {
                node.CheckState = CheckState.Checked;
                if (chosenFeatures is null)
                {
                    continue;
                }
                Feature feature = new Feature()
                {
                    Value = node["Value"]?.ToString() ?? ""
                };
                node.CheckState = chosenFeatures.Features.Contains(feature) ? CheckState.Checked : CheckState.Unchecked;
            }
            styleControls();
        }

        public FeatureList GetChosenFeatures()
        {
            return chosenFeatures;
        }

        private void styleControls()
        {
            // With the baseline just set, a fresh SetChosenFeatures leaves Undo disabled until the
            // selection changes.
            btnUndo.Enabled = !initialChoices.EqualTo(chosenFeatures, true);
        }

        private void btnNone_Click(object sender, EventArgs e)
        {
            chosenFeatures = new FeatureList();
            selectFromList();
        }

        private void btnAll_Click(object sender, EventArgs e)
        {
            // Rebuilds the selection from every top-level node's ID, Value, Display and DataType,
            // with an empty fourth argument.
            chosenFeatures = new FeatureList();
            foreach (TreeListNode node in list.Nodes)
            {
                chosenFeatures.Add((int)node["ID"], node["Value"]?.ToString() ?? "", node["Display"]?.ToString() ?? "", "", node["DataType"]?.ToString() ?? "");
            }
            selectFromList();
        }

        private void btnUndo_Click(object sender, EventArgs e)
        {
            chosenFeatures = initialChoices.DeepCopy();
            selectFromList();
        }

        private void list_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            if (e.Node.Checked)
            {
                // The node's ID cell is cast straight to int, so it must hold a boxed int.
                chosenFeatures.Add((int)e.Node["ID"], e.Node["Value"]?.ToString() ?? "", e.Node["Display"]?.ToString() ?? "", "", e.Node["DataType"]?.ToString() ?? "");
            }
            else
            {
                // Removal matches on Value only, so the other fields of the probe are left unset.
                chosenFeatures.Remove(new Feature()
                {
                    Value = e.Node["Value"]?.ToString() ?? ""
                });
            }
            styleControls();
        }
    }
}
