/*
 * Checks the folder tree the wizard's source step builds, from a local folder and from an IMAP
 * account on the shared Dovecot fixture. Tree flattens the TreeView into indented lines so that a
 * whole tree is compared in one assertion.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EMLConverterWizard.Tests
{
    [Collection("imap")]
    public class SourceTests
    {
        readonly Dovecot imap;

        public SourceTests(Dovecot imap)
        {
            this.imap = imap;
        }

        /// <summary>
        /// Lists each node before its children, depth first, adding two spaces per level. A root
        /// with child Sub and grandchild Deep gives the root text, "  Sub" and "    Deep".
        /// </summary>
        static string[] Tree(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node.Text }.Concat(Tree(node.Nodes).Select(child => "  " + child))).ToArray();
        }

        [Fact]
        public void LocalFolderFillsTheTree()
        {
            using (Ui ui = new Ui())
            {
                string source = ui.LocalSource();
                TreeView tree = ui.Get<TreeView>("TtvSelectEmailFolder");
                // The tree shows the path with backslashes, while LocalSource returns it with
                // slashes.
                Assert.Equal(new[] { source.Replace('/', '\\'), "  Sub", "    Deep" }, Tree(tree.Nodes));
                Assert.Same(tree.Nodes[0], tree.SelectedNode);
                Assert.True(ui.Get<CheckBox>("ChkExistingFolder").Visible);
                ui.Get<CheckBox>("ChkExistingFolder").Checked = true;
                // Choosing the existing folder sets the destination to the source's parent, so
                // "a/b/src" gives "a\b".
                Assert.Equal(source.Substring(0, source.LastIndexOf('/')).Replace('/', '\\'), ui.Get<TextBox>("TxtDestinationDirectory").Text);
                Assert.True(ui.Get<Button>("BtnConvert").Enabled);
            }
        }

        [Fact]
        public void ImapAccountFillsTheTree()
        {
            using (Ui ui = new Ui())
            {
                ui.LocalSource();
                ui.Connect(imap, "secret");
                // Sorting keeps the check independent of folder order. The local tree from
                // LocalSource no longer appears once the account is connected.
                Assert.Equal(new[] { "  INBOX (3)", "  Work (1)", "  Work/Deep (1)", "tester@127.0.0.1" }, Tree(ui.Get<TreeView>("TtvSelectEmailFolder").Nodes).OrderBy(line => line));
                Assert.False(ui.Get<CheckBox>("ChkExistingFolder").Visible);
                Assert.Empty(ui.Boxes);
            }
        }

        [Fact]
        public void RefusedLoginSaysWhyAndLeavesNoTree()
        {
            using (Ui ui = new Ui())
            {
                ui.Connect(imap, "wrong");
                Assert.Empty(ui.Get<TreeView>("TtvSelectEmailFolder").Nodes);
                Assert.Contains(ui.Boxes, box => box.Contains("Authentication failed"));
            }
        }
    }
}
