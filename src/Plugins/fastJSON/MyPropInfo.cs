/*
 * Property metadata for fastJSON reflection. myPropInfoType classifies a member's kind, from
 * primitives through collections and data sets to Custom. myPropInfo stores the member's types,
 * its setter and getter delegates, generic arguments, name, kind, and flags such as CanWrite and
 * IsStruct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace fastJSON

{
    internal enum myPropInfoType
    {
        Int,
        Long,
        String,
        Bool,
        DateTime,
        Enum,
        Guid,
        Array,
        ByteArray,
        Dictionary,
        StringKeyDictionary,
        NameValue,
        StringDictionary,
        Hashtable,
        DataSet,
        DataTable,
        Custom,
        Unknown,
    }

    internal struct myPropInfo
    {
        public Type pt;
        public Type bt;
        public Type changeType;
        public Reflection.GenericSetter setter;
        public Reflection.GenericGetter getter;
        public Type[] GenericTypes;
        public string Name;
        /// <summary>
        /// A default myPropInfo holds Int here, value 0, not Unknown, which is 17.
        /// </summary>
        public myPropInfoType Type;

        public bool CanWrite;
        public bool IsClass;
        public bool IsValueType;
        public bool IsGenericType;
        public bool IsStruct;
    }
}
