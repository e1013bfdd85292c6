/*
 * Builds a Help submenu with one entry per tool that has a "what is this" XML file, and plays that
 * file through the teacher when an entry is clicked. SetTools picks the tools and calls
 * BuildSubMenuItems, which fills m_map with each sub-item and the lower-case type name that the
 * click handler turns back into a file path.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using V.Core;
using V.Forms;
using V.Lang;
using MenuItem = V.Forms.MenuItem;

namespace V.Tools
{
    public class HelpWhatIsThis : Tool
    {
        /// <summary>
        /// Only tools whose help file existed when SetTools ran.
        /// </summary>
        private ArrayList m_tools = new ArrayList();
        /// <summary>
        /// Maps each created sub-item to its tool's lower-case type name, which names the help
        /// file.
        /// </summary>
        private Hashtable m_map = new Hashtable();
        public HelpWhatIsThis(DocumentControl documentControl)
            : base(documentControl) { }
        public override void Dispose()
        {
            m_tools.Clear();
            m_map.Clear();
            base.Dispose();
        }
        [Browsable(false)]
        public override bool hasMenuItem { get { return true; } }
        [Browsable(false)]
        public override String name { get { return Language.languageGlobal.GetMenuItem("helpwhatisthis", "What is This?"); } }
        [Browsable(false)]
        public override String[] menuItemPath
        {
            get
            {
                return new String[] { Language.languageGlobal.GetMenuItem("help", "Help") };
            }
        }
        public void SetTools(ArrayList tools)
        {
            try
            {
                m_tools.Clear();
                foreach (object obj in tools)
                {
                    if (obj is Tool)
                    {
                        // For a tool of type Axes this is helpPath, then "what is this", then
                        // "axes.xml".
                        String path = Path.Combine(Path.Combine(Core.Config.configGlobal.helpPath, "what is this"), obj.GetType().Name.ToLower()+".xml");
                        if (File.Exists(path))
                        {
                            m_tools.Add(obj);
                        }
                    }
                }
                BuildSubMenuItems();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        protected void BuildSubMenuItems()
        {
            try
            {
                m_map.Clear();
                // Each menu item of this tool gets one sub-item per kept tool, with that tool's
                // current name and icon.
                foreach (MenuItem menuItem in m_menuItems)
                {
                    foreach (Tool tool in m_tools)
                    {
                        MenuItem subMenuItem = new MenuItem();
                        subMenuItem.Text = tool.name;
                        subMenuItem.Image = tool.icon;
                        subMenuItem.Click += new EventHandler(_subMenuItem_Click);
                        menuItem.MenuItems.Add(subMenuItem);
                        m_map[subMenuItem] = tool.GetType().Name.ToLower();
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        protected override void _PostChangeLanguage(object sender, EventArgs e)
        {
            base._PostChangeLanguage(sender, e);
            // Runs after the base handler so the sub-items are rebuilt with the names of the newly
            // chosen language.
            BuildSubMenuItems();
        }
        void _subMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicks on unmapped senders, and any click while the teacher is active, are
                // ignored.
                if (m_map.Contains(sender) && !Teacher.teacherGlobal.active)
                {
                    String path = Path.Combine(Path.Combine(Core.Config.configGlobal.helpPath, "what is this"), ((m_map[sender] as String) + ".xml"));
                    // Checked again because the file may have been removed since SetTools ran.
                    if (File.Exists(path))
                    {
                        Teacher.teacherGlobal.Play(path);
                    }
                }
            }
            catch (Exception e1)
            {
                Console.Error.WriteLine(e1);
            }
        }
    }
}
