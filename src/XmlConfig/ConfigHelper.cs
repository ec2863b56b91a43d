/*
 * Reads the route configuration from an XML file in a cfg folder inside the parent of the
 * application's startup folder, and writes an empty skeleton file when none exists. The expected
 * layout is Rout/Paths holding Project elements with a name attribute. Each of these holds route
 * elements with a name attribute whose children carry FormName, NodeType, CtrlName and, for
 * inputs, InputText attributes, while Rout/Paths/SelectedRoutPath holds ProjectName and
 * RoutPathName elements. Callers first read the selected names with GetRoutPathSelectedNode and
 * pass them to GetRoutePathConfigItems2RoutPathNode, which turns that route's children into
 * RouteConfigItem objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using FaDu.BaseUtils;

namespace AutoRequestToolEnCode.AutoDoWork.XmlConfig
{
    /// <summary>
    /// 操作Xml 配置文件类
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// A null resolver stops Load from fetching external DTDs or entities that the file refers
        /// to.
        /// </summary>
        private readonly XmlDocument _xmlDoc = new XmlDocument { XmlResolver = null };

        public ConfigHelper()
        {
            string path = System.Windows.Forms.Application.StartupPath;
            // Drops the last folder from the startup path. A startup folder of D:\Tool\bin gives
            // D:\Tool, so the file read is D:\Tool\cfg\PathRout.xml.
            path = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));
            var configfilepath = Path.Combine(path, @"cfg\PathRout.xml");
            if (!File.Exists(configfilepath))
            {
                // 若没有配置文件则创建默认文件
                XmlNode docNode = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "");
                _xmlDoc.AppendChild(docNode);
                XmlNode root = _xmlDoc.CreateElement("Rout");
                _xmlDoc.AppendChild(root);
                XmlNode paths = _xmlDoc.CreateElement("Paths");
                root.AppendChild(paths);

                try
                {
                    // The cfg folder may not exist yet on a first run. If saving still fails, it is
                    // only logged, and the Load below then throws because the file does not exist.
                    Directory.CreateDirectory(Path.Combine(path, "cfg"));
                    _xmlDoc.Save(configfilepath);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                }
            }

            // Loads either the existing file or the skeleton just saved. A file that is not
            // well-formed XML makes Load throw out of the constructor.
            _xmlDoc.Load(configfilepath);
        }



        #region 获取配置项
        /// <summary>
        /// 获取配置项
        /// </summary>
        /// <returns></returns>
        public XmlNodeList GetRoutePathConfigItems()
        {
            // Returns every Project element under Rout/Paths in document order. The path is
            // relative to the document, so Rout must be the root element.
            return _xmlDoc.SelectNodes("Rout/Paths/Project");
        }

        /// <summary>
        /// 根据Project 名称获取配置项节点
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        public XmlNode GetRoutePathConfigItems2Project(string projectName)
        {
            var xmlNodeList = GetRoutePathConfigItems();
            foreach (XmlNode path in xmlNodeList)
            {
                // The first project whose name attribute equals projectName wins, and the
                // comparison is case-sensitive.
                if (path.Attributes != null && path.Attributes["name"].Value == projectName)
                {
                    return path;
                }
            }
            // No project matched, and callers treat null as not found.
            return null;
        }
        /// <summary>
        /// 根据Project节点名称获取路线节点的所有配置节点
        /// </summary>
        /// <param name="projectName">项目名称</param>
        /// <param name="routPathNodeName">路线节点名称</param>
        /// <returns></returns>
        public List<RouteConfigItem> GetRoutePathConfigItems2RoutPathNode(string projectName,string routPathNodeName)
        {
            try
            {
                // Null or empty names are rejected up front, and the catch below wraps this
                // message like any other failure.
                if (string.IsNullOrEmpty(projectName))
                {
                    throw new Exception(@"项目名称 projectName 不能为空"); 
                }
                if (string.IsNullOrEmpty(routPathNodeName))
                {
                    throw new Exception(@"路线节点名称 routPathNodeName 不能为空");
                }

                var backxmlnodelist = new List<RouteConfigItem>();

                var xmlNode = GetRoutePathConfigItems2Project(projectName);
                // A missing project, or one with no children, yields null rather than an empty
                // list.
                if (xmlNode == null || xmlNode.ChildNodes.Count < 1)
                    return null;
                foreach (XmlNode node in xmlNode.ChildNodes)
                {
                    // The project's children are route elements, and only the one whose name
                    // matches is expanded.
                    if (node.Attributes != null && node.Attributes["name"].Value == routPathNodeName)
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            var item = new RouteConfigItem();
                            // Nodes with no attribute collection, such as text or comment nodes,
                            // are skipped.
                            if (childNode.Attributes == null)
                            {
                                continue;
                            }
                            item.ProjectName = projectName;
                            item.NodeName = routPathNodeName;
                            item.FormName = childNode.Attributes["FormName"].Value;
                            // NodeType selects the mapping: Input also reads InputText, while
                            // Button reads only CtrlName.
                            if (childNode.Attributes["NodeType"].Value == "Input")
                            {
                                item.Type = NodeType.Input;
                                item.CtrlName = childNode.Attributes["CtrlName"].Value;
                                item.InputValue = childNode.Attributes["InputText"].Value;
                            }
                            else if (childNode.Attributes["NodeType"].Value == "Button")
                            {
                                item.Type = NodeType.Button;
                                item.CtrlName = childNode.Attributes["CtrlName"].Value;
                            }
                            backxmlnodelist.Add(item);
                        }
                        // Only the first route with the requested name is used. If none matches,
                        // the result is an empty list.
                        break;
                    }
                }
                return backxmlnodelist;
            }
            catch (Exception ex)
            {
                // Wraps any failure in an exception whose message holds the original exception's
                // text, so the caller deals with a single exception type.
                throw new Exception("获取 路径节点失败" + ex);
            }
        }

        /// <summary>
        /// Reads the route recorded under SelectedRoutPath. Any element that is missing or empty
        /// leaves its value null, and the later route lookup then rejects it as empty.
        /// </summary>
        public Model.SelectedNodeInfo GetRoutPathSelectedNode()
        {
            var selectednodeinfo = new Model.SelectedNodeInfo();
            // The outer query only checks that a SelectedRoutPath element exists. Without one,
            // both names stay null.
            var  lastSelectedRoutPathNode = _xmlDoc.SelectNodes("Rout/Paths/SelectedRoutPath");
            if (lastSelectedRoutPathNode != null && lastSelectedRoutPathNode.Count > 0)
            {
                var selectedRoutPathNode = _xmlDoc.SelectNodes("Rout/Paths/SelectedRoutPath/RoutPathName");

                if (selectedRoutPathNode != null && selectedRoutPathNode.Count > 0)
                {
                    // FirstChild is the element's text node. An empty element has no such node and
                    // leaves the value null.
                    selectednodeinfo.RoutPathName = selectedRoutPathNode[0].FirstChild?.Value;
                }

                var selectedProjectNode = _xmlDoc.SelectNodes("Rout/Paths/SelectedRoutPath/ProjectName");
                if (selectedProjectNode != null && selectedProjectNode.Count > 0)
                {
                    selectednodeinfo.ProjectName = selectedProjectNode[0].FirstChild?.Value;
                }
            }
            return selectednodeinfo;
        }
  
    }
    #endregion

}
