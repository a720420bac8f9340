/*
 * Read-only view of one protocol data frame. It holds a byte buffer plus header facts: scope,
 * value type, parameter ID, and where the payload lies in that buffer. Conversion methods read the
 * payload as one primitive, a string, a uint array or a boxed object. typeValue reports an EValue
 * tag that a caller can check before picking a GetAs method.
 */
namespace syvelin {namespace Eden{
    

    public interface IFrame {

        /// <summary>
        /// maxDataLength defaults to 32 when omitted.
        /// </summary>
        string   Dump          (int maxDataLength=32);

        //===============================================================
        // INFO 
        //===============================================================  
        byte                            chk         { get;         }
        bool                            hasValidChk { get;         }
        bool                            isSmall     { get;         }
        byte[]                          bufferPtr   { get;         }
        uint                            bufferSize  { get;         }
        EProtocolDataFrameScope         scope       { get;         }
        EValue                          typeValue   { get;         }
        uint                            parameterID { get;         }
        /// <summary>
        /// dataPtrIndex and dataSize are uint positions within bufferPtr, so a payload at index 6
        /// with size 4 would span bytes 6 to 9.
        /// </summary>
        uint                            dataPtrIndex{ get;         }
        uint                            dataSize    { get;         }
        
        //===============================================================
        // CONVERSION METHODS
        //===============================================================
        uint[]              GetDataAsUInt32Array();
        bool                GetAsBool();
        char                GetAsChar();
        byte                GetAsUChar();
        short               GetAsShort();
        ushort              GetAsUShort();
        int                 GetAsInt();
        uint                GetAsUInt();
        long                GetAsLong();
        ulong               GetAsULong();
        string              GetAsString();
        float               GetAsFloat();
        double              GetAsDouble();
        /// <summary>
        /// Returns object, so value types come back boxed.
        /// </summary>
        object              GetAsObject();
    }
}}
