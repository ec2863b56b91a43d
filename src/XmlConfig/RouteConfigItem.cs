/*
 * Holds one route entry read from the XML file, and the two entry kinds. NodeType decides whether
 * CtrlName is clicked as a button or filled with InputValue.
 */
using System;

namespace AutoRequestToolEnCode.AutoDoWork.XmlConfig
{
   public class RouteConfigItem
    {
        public string ProjectName;
        public string NodeName;
        public NodeType Type;
        public string FormName;
        public string CtrlName;
        public string InputValue;
    }

    /// <summary>
    /// 节点类型
    /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// 按钮
        /// </summary>
        Button,
        /// <summary>
        /// 输入框
        /// </summary>
        Input
    }
}
