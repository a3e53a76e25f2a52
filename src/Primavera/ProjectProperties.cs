/*
 * Reads the first non-external Project element of an XML file and stores the text of each of its
 * direct child elements, keyed by element name. The indexer returns an empty string for names it
 * does not hold.
 */
using System.Xml;

namespace CymeRel.Primavera;

public class ProjectProperties
{
    private readonly Dictionary<string, string> _properties = new();

    public string this[string name] => _properties.GetValueOrDefault(name, "");

    public void Read(string file)
    {
        _properties.Clear();
        using var xml = XmlReader.Create(file);
        xml.MoveToContent();
        while (xml.ReadToFollowing("Project"))
        {
            // Projects marked external="true" are skipped, and only the first other Project is
            // read.
            if (xml.NodeType != XmlNodeType.Element || xml.Name != "Project"
                || xml.GetAttribute("external") == "true") continue;
            ReadProperties(xml);
            break;
        }
    }

    private void ReadProperties(XmlReader projectReader)
    {
        Console.WriteLine($"depth={projectReader.Depth}");
        using var subtree = projectReader.ReadSubtree();
        while (subtree.Read())
        {
            // Depth 1 in the subtree means a direct child of Project; empty and deeper elements
            // are left out.
            if (!subtree.IsStartElement() || subtree.Depth != 1) continue;
            var name = subtree.Name;
            if (subtree.IsEmptyElement) continue;
            subtree.Read();
            if (subtree.NodeType is not (XmlNodeType.Text or XmlNodeType.CDATA)) continue;
            _properties.Add(name, subtree.Value);
        }
    }
}
