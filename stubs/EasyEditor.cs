// Stand-in for EasyEditor, an inspector library: not its code. Its attributes only mark fields for the
// editor's inspector and do nothing when the game runs.
using System;

namespace EasyEditor
{
    public class InspectorAttribute : Attribute
    {
        public string group;
    }

    public class VisibilityAttribute : Attribute
    {
        public VisibilityAttribute(string fieldName, object value)
        {
        }
    }
}
