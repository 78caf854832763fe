using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;

namespace RenmeTo
{
    /// <summary>
    /// Helps with saving and loading the state of Windows Form controls
    /// 
    /// It will walk custom and standard controls and save their state. Only
    /// controls whose tag has the format "C:somename" are handled.
    /// </summary>
    internal sealed class MControlState
    {
        /// <summary>
        /// Version of the config
        /// </summary>
        public static int version = 1;

        /// <summary>
        /// The separator for the Tag
        /// </summary>
        public static string separator = @":";

        /// <summary>
        /// Save the parent contol's children
        /// </summary>
        public BsonDocument GetState(Control parent)
        {
            // The document starts with a "Ver" field holding the current version, ahead of the
            // control values.
            BsonDocument cfg = new BsonDocument(@"Ver", version);
            SaveRecursive(cfg, parent);
            return cfg;
        }

        /// <summary>
        /// Get the tag value for a control
        /// </summary>
        private string SaveTag(Control ctl)
        {
            // Only string tags are handled. The tag must split on ":" into exactly two parts, and
            // the first part must be "c" ignoring case and surrounding spaces. For example, "C:
            // Name " gives the key "Name". "x:Show" and "c:a:b" give null, so those controls are
            // skipped, although their children are still walked.
            if (ctl.Tag != null && ctl.Tag is string)
            {
                // Support format: config:value
                string[] tags = (ctl.Tag as string).Split(new string[] { separator }, System.StringSplitOptions.None);

                // If the tag includes the config prefix then use it, otherwise discard it
                if (tags.Length == 2 && tags[0].ToLower().Trim().Equals(@"c"))
                    return tags[1].Trim();
            }
            return null;
        }

        /// <summary>
        /// Load the state back to the Parent controls children
        /// </summary>
        public void LoadState(BsonDocument data, Control parent)
        {
            LoadRecursive(data, parent);
        }

        /// <summary>
        /// Save the controls
        /// </summary>
        private void SaveRecursive(BsonDocument state, Control ctl)
        {
            string tag = SaveTag(ctl);
            // The type checks are tested in order and the first match wins. Load must keep the
            // same order so that a control reads back the same kind of value it wrote. Controls
            // whose type has no check are not saved.
            if (!string.IsNullOrEmpty(tag))
            {
                // BasicText
                if (ctl is ComEditorWhale) state[tag] = (ctl as ComEditorWhale).Text;

                // NumericUpDown
                else if (ctl is NumericUpDown) state[tag] = (double)(ctl as NumericUpDown).Value;

                // KryptonCheckBox
                else if (ctl is KryptonCheckBox) state[tag] = (ctl as KryptonCheckBox).Checked;

                // ComboBoxState
                else if (ctl is ComTextExp2) state[tag] = (ctl as ComTextExp2).LongText;

                // System.Windows.CheckBox
                else if (ctl is System.Windows.Forms.CheckBox) state[tag] = (ctl as System.Windows.Forms.CheckBox).Checked;

                // RadioButtonState
                else if (ctl is KryptonRadioButton) state[tag] = (ctl as KryptonRadioButton).Checked;

                // ComboBoxState
                else if (ctl is KryptonComboBox)
                {
                    KryptonComboBox cob = ctl as KryptonComboBox;
                    BsonDocument combo = new BsonDocument();
                    combo[@"Index"] = BsonInt32.Create(cob.SelectedIndex);
                    // The combo is saved as its index plus the selected item's text, so it can be
                    // restored if the item list changes. With no selection, Index is -1 and Text
                    // is empty.
                    combo[@"Text"] = BsonString.Create(cob.SelectedItem != null ? cob.SelectedItem.ToString() : string.Empty);
                    state[tag] = combo;
                }

                // Windows.Forms.TextBox
                else if (ctl is System.Windows.Forms.TextBox) state[tag] = (ctl as System.Windows.Forms.TextBox).Text;

                // KryptonTextBox
                else if (ctl is KryptonTextBox) state[tag] = (ctl as KryptonTextBox).Text;
            }

            // Children are visited after their parent. If two controls share a key, the one
            // visited last overwrites the earlier value.
            foreach (Control child in ctl.Controls)
                SaveRecursive(state, child);
        }

        /// <summary>
        /// Load controls
        /// </summary>
        private void LoadRecursive(BsonDocument state, Control ctl)
        {
            string tag = SaveTag(ctl);
            // Keys that are missing from the document are skipped, so older saved states load
            // without error. A stored value of the wrong BSON type throws when it is read with the
            // As accessors.
            if (!string.IsNullOrEmpty(tag) && state.Contains(tag))
            {
                // BasicText
                if (ctl is ComEditorWhale) (ctl as ComEditorWhale).Text = state[tag].AsString;

                // NumericUpDown
                else if (ctl is NumericUpDown) (ctl as NumericUpDown).Value = (decimal)state[tag].AsDouble;

                // KryptonCheckBox
                else if (ctl is KryptonCheckBox) (ctl as KryptonCheckBox).Checked = state[tag].AsBoolean;

                // ComboBoxState
                else if (ctl is ComTextExp2) (ctl as ComTextExp2).LongText = state[tag].AsString;

                // System.Windows.CheckBox
                else if (ctl is System.Windows.Forms.CheckBox) (ctl as System.Windows.Forms.CheckBox).Checked = state[tag].AsBoolean;

                // RadioButtonState
                else if (ctl is KryptonRadioButton) (ctl as KryptonRadioButton).Checked = state[tag].AsBoolean;

                // ComboBoxState
                else if (ctl is KryptonComboBox)
                {
                    bool selected = false;
                    KryptonComboBox cob = ctl as KryptonComboBox;
                    BsonDocument combo = state[tag].AsBsonDocument;

                    // Index and text for selected
                    int index = combo[@"Index"].AsInt32;
                    string text = combo[@"Text"].AsString;

                    // Initial selection attempt
                    if (index >= 0 && cob.Items.Count > index && cob.Items[index].ToString().Equals(text))
                    {
                        cob.SelectedIndex = index;
                        selected = true;
                    }

                    // Selection failed so iterate with slower comparison
                    if (!selected)
                    {
                        // Iterate list looking for matching text
                        foreach (var item in cob.Items)
                        {
                            // The loop does not stop at the first match, so when several items
                            // have the same text, the last one is selected.
                            if (item.ToString().Equals(text))
                            {
                                cob.SelectedItem = item;
                                selected = true;
                            }
                        }
                    }

                    // Final failure attempt
                    if (!selected && index < cob.Items.Count)
                        cob.SelectedIndex = index;
                }

                // Windows.Forms.TextBox
                else if (ctl is System.Windows.Forms.TextBox) (ctl as System.Windows.Forms.TextBox).Text = state[tag].AsString;

                // KryptonTextBox
                else if (ctl is KryptonTextBox) (ctl as KryptonTextBox).Text = state[tag].AsString;
            }

            // Continue through all children
            foreach (Control child in ctl.Controls)
                LoadRecursive(state, child);
        }
    }
}
