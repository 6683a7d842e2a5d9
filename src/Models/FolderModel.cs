/*
 * Tree node for a folder. The constructor adopts each non-null child and points its Parent at the
 * folder. A folder built from an empty child list with no nulls gets three leaf placeholder
 * subfolders named after it.
 */
using System.Linq;

namespace LegacyInvoicingApp.Models
{
    public class FolderModel : HierarchicalModel
    {
        public string Name { get; set; }

        public override string DisplayName => Name;
        public override ImageType ImageType => ImageType.Folder;
        public FolderModel(string name, params HierarchicalModel[] children)
        {
            Name = name;

            if (children != null)
            {
                bool hasNull = false;
                foreach (var child in children)
                {
                    if (child == null)
                    {
                        hasNull = true;
                        continue;
                    }
                    Children.Add(child);

                    // A folder holding a table, or an expanded child, starts with IsExpanded true.
                    if (child.IsExpanded || child is TableModel)
                    {
                        IsExpanded = true;
                    }

                    child.Parent = this;
                }

                // e.g. new FolderModel("Invoices") gets the children "Invoices: FB60", "Invoices:
                // F-41" and "Invoices: FB10".
                if (!hasNull && !Children.Any())
                {
                    // Null children make the placeholders leaves, with no placeholders of their own.
                    Children.Add(new FolderModel(name: name + ": FB60", children: null));
                    Children.Add(new FolderModel(name: name + ": F-41", children: null));
                    Children.Add(new FolderModel(name: name + ": FB10", children: null));
                }
            }
        }
    }
}
