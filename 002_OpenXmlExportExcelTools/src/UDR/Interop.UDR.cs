/*
 * Declares managed bindings to native COM objects for worksheets, the worksheet collection, cell
 * ranges, cell styles and sub-sheet links, plus a four-int rectangle struct and a picture
 * interface that exposes a handle. None of the interfaces has a managed body: each member is
 * marked InternalCall, so every property access or method call goes straight to the COM object
 * behind the runtime-callable wrapper, and all state lives there. Callers typically walk the graph
 * by indexing IWorksheetCollection to get an IWorksheet, calling GetCell to get an IRange, and
 * reading its style to reach IStyle. ISubSheet ties a worksheet to a range.
 */
namespace UDR {
    using System;
    using System.Runtime.InteropServices;
    using Worksheet = UDR.IWorksheet;
    using Range = UDR.IRange;
    using style = UDR.IStyle;
    using PageSetup = UDR.IPageSetup;
    using ChartCollection = UDR.IChartCollection;
    using ObjCollection = UDR.IObjCollection;
    
    /// <summary>
    /// Sequential layout with Pack=4 keeps the four ints in declared order at offsets 0, 4, 8 and
    /// 12, giving a 16-byte block shaped like the Win32 RECT. Reordering the fields would make
    /// native code read one edge where it expects another.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct tagRECT {
        
        /// <summary>
        /// The first two fields, left and top, give one corner, and right and bottom give the
        /// opposite edges. Width is right minus left, so left 10 and right 110 give 100.
        /// </summary>
        public int left;
        
        public int top;
        
        public int right;
        
        public int bottom;
    }
    
    /// <summary>
    /// The Guid is the interface ID used in QueryInterface when a COM object is cast to this type.
    /// ComImport with no InterfaceType attribute makes the runtime treat the interface as dual, so
    /// early-bound calls use vtable slots in declaration order. Inserting, removing or reordering
    /// members shifts every later slot and sends calls to the wrong native method, while the
    /// DispIds only govern late-bound calls.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("06D88837-1419-4866-B6C6-1A24998195B8")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IWorksheet {
        
        /// <summary>
        /// The string crosses as a BSTR in both directions. The getter and setter repeat the
        /// property's DispId 4 so that late-bound property get and put reach the same member.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        string Name {
            // InternalCall tells the runtime there is no IL body; the call is routed into the COM
            // object. A failing HRESULT is turned into a managed exception, because these
            // interfaces keep the default PreserveSig behaviour.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // In on the setter marshals the value only into the native call, with nothing copied
            // back.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Only a getter is declared, so the coordinate object can be read but not replaced through
        /// this property. It comes back as an interface pointer wrapped for managed use.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        CellCoord CellCoord {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Row and column go to the native object unchanged, with no range check on the managed
        /// side. The returned range object is the entry point to a cell's style, type and content
        /// members declared below. A rejected index surfaces as an exception from the failing
        /// HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Range GetCell(int row, int col);
        
        /// <summary>
        /// This is a read-only interface-typed property. Each read is a fresh native call, so
        /// callers that use the collection repeatedly can hold on to the returned wrapper.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        ChartCollection Charts {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(15)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// The getter and setter are separate native calls sharing DispId 16. Assigning a value is
        /// a call into the COM object, and nothing in this declaration limits the value's range.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        int RowCount {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(16)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(16)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This mirrors RowCount for columns, using DispId 17 for both accessors.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        int ColCount {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(17)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(17)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// IndexerName gives the indexer the metadata name RowHeight, so its accessors are
        /// get_RowHeight and set_RowHeight. C# callers still write sheet[index] and sheet[index] =
        /// value. Values are 16-bit shorts, so anything above 32767 cannot be passed or returned.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerNameAttribute("RowHeight")]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        short this[[System.Runtime.InteropServices.InAttribute()] int index] {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(22)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(22)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// C# cannot declare a named indexed property, so column width appears as a SpecialName
        /// getter and setter pair that C# code calls directly as get_ColWidth(index). It shares
        /// DispId 23 with set_ColWidth below.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short get_ColWidth([System.Runtime.InteropServices.InAttribute()] int index);
        
        /// <summary>
        /// This setter takes the index first and the new width second, matching the put form of the
        /// indexed property. Like the row-height indexer, the width is limited to a 16-bit short.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.Runtime.CompilerServices.SpecialName]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_ColWidth([System.Runtime.InteropServices.InAttribute()] int index, [System.Runtime.InteropServices.InAttribute()] short pVal);
        
        /// <summary>
        /// With no MarshalAs, a bool in a COM signature marshals as VARIANT_BOOL, where true is -1
        /// and false is 0. The same applies to every bool property in this document.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        bool visible {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(40)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(40)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This is a read/write flag on the worksheet with DispId 41. IRange declares its own
        /// CanPrint under a different DispId, and the two are separate members of separate
        /// interfaces.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        bool CanPrint {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(41)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(41)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This read-only interface-typed property is named after its type through the PageSetup
        /// alias; C# resolves member and type names of this kind by context.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(51)]
        PageSetup PageSetup {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(51)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Read-only, it returns the collection interface through the ObjCollection alias.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(87)]
        ObjCollection UserObjects {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(87)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// The property shares its name with its type, which C# allows. This is the only member
        /// here that reaches sub-sheet data from a worksheet, using DispId 128.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(128)]
        SubSheetCollection SubSheetCollection {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(128)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// DefaultMember names DefaultValue, the DispId 0 property below, as the default member for
    /// reflection and late-bound callers. Its Guid binds casts of native range objects to this
    /// interface.
    /// </summary>
    [System.Reflection.DefaultMemberAttribute("DefaultValue")]
    [System.Runtime.InteropServices.GuidAttribute("584B9C01-3C82-4747-AD6B-690BC58BC458")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IRange {
        
        /// <summary>
        /// BeginRow, BeginCol, EndRow and EndCol are four independent read/write properties.
        /// Changing a range's extent takes one native call per assigned bound, and no single call
        /// here sets all four at once.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        int BeginRow {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This is the column counterpart of BeginRow, using DispId 2.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        int BeginCol {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// EndRow is read and written separately from BeginRow, and nothing here checks that it
        /// stays at or after BeginRow.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        int EndRow {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// EndCol is independent of BeginCol in the same way.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        int EndCol {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The property name style and its type alias style (IStyle) coincide, and C# resolves each
        /// by context. Only a getter exists, so changes are made through the returned style object
        /// rather than by replacing it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        style style {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(13)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// This is a read/write property using DispId 17. Both accessors pass the value through
        /// unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        CellType type {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(17)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(17)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// The four out parameters marshal as pointers to ints that the native method fills, so the
        /// caller passes uninitialized variables and reads all four after the call returns. Only
        /// their order carries meaning: left, top, right, bottom.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetRect(out int pLeft, out int pTop, out int pRight, out int bottom);
        
        /// <summary>
        /// UnmanagedType.Struct marshals the object as a VARIANT in both directions, so the managed
        /// value's runtime type decides the variant type sent, and the variant received decides the
        /// managed type returned.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(52)]
        object BkPic {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(52)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(52)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// This is a read/write flag on the range, distinct from IWorksheet.CanPrint because it
        /// uses DispId 60 on another interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(60)]
        bool CanPrint {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(60)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(60)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This is a read/write flag marshaled as VARIANT_BOOL like the other bools.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(68)]
        bool Checked {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(68)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(68)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// It uses the same ETextAlign type as IStyle.TextAlign but a separate DispId, 10013, so
        /// the two are set independently.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10013)]
        ETextAlign PicAlign {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10013)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10013)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This is a read/write enum property with DispId 10014. The enum value is passed to the
        /// native side as its underlying integer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10014)]
        EPicDisplay PicDisplay {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10014)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10014)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Read-only, it returns a BSTR. This is the only string member of the range, alongside the
        /// VARIANT DefaultValue.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10026)]
        string text {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10026)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// DispId 0 is the dispatch ID reserved for an object's default value, so late-bound
        /// evaluation of a range reads this property. It is returned as a VARIANT and has no
        /// setter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        object DefaultValue {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
        }
        
        /// <summary>
        /// This is a read/write flag with DispId 10037, marshaled as VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10037)]
        bool RowVisible {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10037)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(10037)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
    
    /// <summary>
    /// DefaultMember points at SubSheet, the DispId 0 property, so late-bound callers reach the
    /// worksheet by default. The interface pairs one worksheet with one range and exposes both as
    /// read/write interface pointers.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("29BC081E-9D7F-4DD4-A820-8DD81ECDF6BE")]
    [System.Reflection.DefaultMemberAttribute("SubSheet")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface ISubSheet {
        
        /// <summary>
        /// The setter takes an interface pointer marshaled In only, so assigning hands the native
        /// object a reference to the given worksheet's COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        Worksheet SubSheet {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }
        
        /// <summary>
        /// This range is read and replaced as an interface pointer, the same way as SubSheet.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        Range DrawRange {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }
    }
    
    /// <summary>
    /// These are cell style members; IRange.style returns an object of this interface. Member order
    /// sets the vtable layout here too, so new members must not be placed between existing ones.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("797CD247-4133-4DAC-9590-0AA96B56E52B")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IStyle {
        
        /// <summary>
        /// This is an unsigned 32-bit value passed unchanged in both directions. Values above
        /// int.MaxValue are valid here because the type is uint.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        uint BkColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Read-only, it returns the border collection object. Borders are changed through that
        /// object, not by assigning here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        BorderCollection Borders {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// This is a read/write flag marshaled as VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        bool AutoWrap {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Read-only, it returns the font object. Font settings change through the returned
        /// interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        TextFont Font {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// This is a read/write enum with DispId 7, distinct from IRange.PicAlign even though both
        /// use ETextAlign.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        ETextAlign TextAlign {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// This is a read/write flag with DispId 25.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        bool ShrinkToFit {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(25)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(25)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
    
    /// <summary>
    /// These are worksheet collection members. The indexer is the way to get an IWorksheet from the
    /// collection, and Count reports how many entries it holds.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("857E9CBF-5DDF-40A6-A712-7B9C0A153E42")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IWorksheetCollection {
        
        /// <summary>
        /// The index crosses as a VARIANT (object with UnmanagedType.Struct), so the native side
        /// receives whatever variant type the managed argument converts to. DispId 0 makes this the
        /// collection's default member for late-bound callers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        Worksheet this[[System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object index] {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// This is a read-only count fetched from the native object on each read.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        int Count {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            get;
        }
        
        /// <summary>
        /// Read-only, it returns the object through DispId 91 as an interface pointer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(91)]
        Function Func {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(91)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// This call has no arguments or return value. Any work it does happens on the native
        /// collection, and failure surfaces only as an exception from its HRESULT.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(144)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AdjustRowHeight();
    }
}

namespace stdole {
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// InterfaceIsIDispatch makes every call go through IDispatch with the DispIds rather than
    /// vtable order, unlike the dual interfaces above. The Guid is the standard OLE
    /// picture-dispatch interface ID. DefaultMember marks Handle as the default member.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
    [System.Reflection.DefaultMemberAttribute("Handle")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPictureDisp {
        
        /// <summary>
        /// DispId 0 makes the handle the object's default value. It is returned as a 32-bit int,
        /// and only a getter is declared.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        int Handle {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            get;
        }
    }
}
