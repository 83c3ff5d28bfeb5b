/*
 * Tree node whose children are kept in Properties; CeateStructure currently returns a new node
 * with no children and throws on a null subject.
 */
using System.Collections.Generic;
using MileLio.Commons.ClassExplorerUtils;

namespace MileLio.Server.BL.Domain
{
    public class ClassHierarchyTreeNode
    {
        public List<ClassHierarchyTreeNode> Properties { get; set; }

        public ClassHierarchyTreeNode()
        {
            Properties = new List<ClassHierarchyTreeNode>();
        }

        public static ClassHierarchyTreeNode CeateStructure(object subject)
        {
            ClassHierarchyTreeNode tree = new ClassHierarchyTreeNode();
            ExploradorClase explorador = new ExploradorClase(subject.GetType().FullName);
            return tree;
        }
    }
}
