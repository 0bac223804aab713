/*
 * Describes one node property value, whose Values nest further fields for collections, plus the
 * enums naming property kinds and step behaviours.
 */
using System;
using System.Collections.Generic;

namespace Zingy.helpers
{
    /// <summary>
    /// One property value of a node; collections keep their records in Values.
    /// </summary>
    [Serializable]
    public class mnField
    {
        public string name { get; set; }
        public propertytype fieldType { get; set; }
        public string Value { get; set; }
        public Dictionary<string, mnField> Values { get; set; } = new Dictionary<string, mnField>();
    }

    public enum propertytype
    {
        SYSTEM, strg, expstr, collection, boolean, edit, harditem, program, reference, list, group, enums,
        ppt_Boolean, ppt_Integer, ppt_Decimal, ppt_String, ppt_Text, ppt_Enum, ppt_Dictionary
    }

    public enum enumbehaviertype
    {
        /// <summary>
        /// Await and await are separate members, so parsing them by name must keep their case.
        /// </summary>
        start, end, Nop, router, Await, await, subproc
    }
}
