/*
 * Converts a category tree node, and recursively its children, into a key/title tree.
 */
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Data;

public class TreeData
{
    public TreeData(CategoryTreeNodeModel node)
    {
        Key = node.Id;
        Title = node.Name;
        // Null children stay null, not an empty list.
        Children = node.Children?.Select(x => new TreeData(x)).ToList();
    }

    public string Key { get; set; }

    public string Title { get; set; }

    public IEnumerable<TreeData> Children { get; set; }
}
