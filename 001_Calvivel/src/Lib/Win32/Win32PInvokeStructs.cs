/*
 * Value structs that mirror Win32 native structures, so they can be marshaled to and from
 * unmanaged calls. C# structs are marshaled with sequential layout, so field order and width set
 * the native offsets. int stands for 32-bit DWORD or LONG, short for WORD, byte for BYTE and
 * IntPtr for handles and pointers. Several embed another struct by value, such as RECT in
 * APPBARDATA, DCB in COMMCONFIG and FONTSIGNATURE in CHARSETINFO, so the outer size includes the
 * inner one. Reordering or retyping a field shifts everything after it.
 */
using System.Runtime.InteropServices;

namespace Calvivel.Lib.Win32
{
    //==============================================================
    // Structs
    //--------------------------------------------------------------

    public struct ABC
    {
        /// <summary>
        /// The left bearing, black-box width and right bearing of a glyph. Their sum is the advance
        /// width, for example 1 + 8 + 1 = 10.
        /// </summary>
        public int abcA;
        public int abcB;
        public int abcC;
    }

    public struct ABCFLOAT
    {
        public double abcfA;
        public double abcfB;
        public double abcfC;
    }

    /// <summary>
    /// Sequential layout adds one padding byte after fVirt so that key is 2-byte aligned, which
    /// makes the struct 6 bytes.
    /// </summary>
    public struct ACCEL
    {
        public byte fVirt;
        public short key;
        public short cmd;
    }

    public struct ACCESS_ALLOWED_ACE
    {
        public ACE_HEADER Header;
        public int Mask;
        /// <summary>
        /// Holds the first four bytes of the SID. The rest of the SID follows this struct in native
        /// memory, after the 4-byte header and 4-byte mask.
        /// </summary>
        public int SidStart;
    }

    public struct ACCESS_DENIED_ACE
    {
        public ACE_HEADER Header;
        public int Mask;
        public int SidStart;
    }

    public struct ACE_HEADER
    {
        /// <summary>
        /// AceSize is 16-bit as in the native header, so the header is 4 bytes.
        /// </summary>
        public byte AceType;
        public byte AceFlags;
        public short AceSize;
    }

    public struct ACL
    {
        /// <summary>
        /// An 8-byte header. AclSize counts the whole ACL including its ACEs, and the Sbz fields
        /// are padding.
        /// </summary>
        public byte AclRevision;
        public byte Sbz1;
        public short AclSize;
        public short AceCount;
        public short Sbz2;
    }

    public struct ACL_REVISION_INFORMATION
    {
        public int AclRevision;
    }

    public struct ACL_SIZE_INFORMATION
    {
        public int AceCount;
        public int AclBytesInUse;
        public int AclBytesFree;
    }

    public struct APPBARDATA
    {
        /// <summary>
        /// Must be set to the marshaled size of this struct before the call, for example with
        /// Marshal.SizeOf.
        /// </summary>
        public int cbSize;
        public System.IntPtr hwnd;
        public int uCallbackMessage;
        public int uEdge;
        public RECT rc;
        public int lParam;
    }

    public struct BITMAP
    {
        public int bmType;
        public int bmWidth;
        public int bmHeight;
        /// <summary>
        /// Bytes per scan line, which Windows rounds up to an even number. Three 24-bit pixels take
        /// 9 bytes, so the value is 10.
        /// </summary>
        public int bmWidthBytes;
        public short bmPlanes;
        public short bmBitsPixel;
        public int bmBits;
    }

    public struct BITMAPCOREHEADER
    {
        /// <summary>
        /// With one int and four shorts this header is 12 bytes, and that number goes here.
        /// </summary>
        public int bcSize;
        public short bcWidth;
        public short bcHeight;
        public short bcPlanes;
        public short bcBitCount;
    }

    public struct BITMAPCOREINFO
    {
        public BITMAPCOREHEADER bmciHeader;
        public RGBTRIPLE bmciColors;
    }

    public struct BITMAPFILEHEADER
    {
        public short bfType;
        public int bfSize;
        public short bfReserved1;
        public short bfReserved2;
        public int bfOffBits;
    }

    public struct BITMAPINFO
    {
        /// <summary>
        /// Holds room for a single RGBQUAD only. A palette with more entries needs a larger native
        /// buffer.
        /// </summary>
        public BITMAPINFOHEADER bmiHeader;
        public RGBQUAD bmiColors;
    }

    public struct BITMAPINFOHEADER
    {
        /// <summary>
        /// 40 for this header: nine ints and two shorts. A positive biHeight stores rows bottom-up,
        /// a negative one top-down.
        /// </summary>
        public int biSize;
        public int biWidth;
        public int biHeight;
        public short biPlanes;
        public short biBitCount;
        public int biCompression;
        public int biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public int biClrUsed;
        public int biClrImportant;
    }

    public struct BITMAPV4HEADER
    {
        public int bV4Size;
        public int bV4Width;
        public int bV4Height;
        public short bV4Planes;
        public short bV4BitCount;
        public int bV4V4Compression;
        public int bV4SizeImage;
        public int bV4XPelsPerMeter;
        public int bV4YPelsPerMeter;
        public int bV4ClrUsed;
        public int bV4ClrImportant;
        public int bV4RedMask;
        public int bV4GreenMask;
        public int bV4BlueMask;
        public int bV4AlphaMask;
        public int bV4CSType;
        public int bV4Endpoints;
        public int bV4GammaRed;
        public int bV4GammaGreen;
        public int bV4GammaBlue;
    }

    public struct BLENDFUNCTION
    {
        /// <summary>
        /// SourceConstantAlpha scales the whole source image, from 0 for fully transparent to 255
        /// for opaque.
        /// </summary>
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }

    public struct BROWSEINFO
    {
        public System.IntPtr hwndOwner;
        public int pIDLRoot;
        public int pszDisplayName;
        public int lpszTitle;
        public int ulFlags;
        public int lpfnCallback;
        public int lParam;
        public int iImage;
    }

    public struct BY_HANDLE_FILE_INFORMATION
    {
        public int dwFileAttributes;
        public FILETIME ftCreationTime;
        public FILETIME ftLastAccessTime;
        public FILETIME ftLastWriteTime;
        public int dwVolumeSerialNumber;
        /// <summary>
        /// The size is (long)nFileSizeHigh &lt;&lt; 32 | (uint)nFileSizeLow. The low part must be
        /// read as unsigned. High 1 and low 0 give 4 GiB.
        /// </summary>
        public int nFileSizeHigh;
        public int nFileSizeLow;
        public int nNumberOfLinks;
        public int nFileIndexHigh;
        public int nFileIndexLow;
    }

    public struct CBTACTIVATESTRUCT
    {
        public int fMouse;
        public System.IntPtr hwndActive;
    }

    public struct CBT_CREATEWND
    {
        public CREATESTRUCT lpcs;
        public System.IntPtr hwndInsertAfter;
    }

    public struct CHARSETINFO
    {
        public int ciCharset;
        public int ciACP;
        public FONTSIGNATURE fs;
    }

    public struct CHAR_INFO
    {
        /// <summary>
        /// Char holds either a Unicode or an ANSI character in these 16 bits. Attributes holds the
        /// foreground and background color bits.
        /// </summary>
        public short Char;
        public short Attributes;
    }

    public struct CIEXYZ
    {
        /// <summary>
        /// Each coordinate is fixed-point with 2 integer bits and 30 fraction bits, so 1.0 is
        /// 1073741824.
        /// </summary>
        public int ciexyzX;
        public int ciexyzY;
        public int ciexyzZ;
    }

    public struct CIEXYZTRIPLE
    {
        public CIEXYZ ciexyzRed;
        public CIEXYZ ciexyzGreen;
        public CIEXYZ ciexyBlue;
    }

    public struct CLIENTCREATESTRUCT
    {
        public System.IntPtr hWindowMenu;
        public int idFirstChild;
    }

    public struct COLORADJUSTMENT
    {
        public short caSize;
        public short caFlags;
        public short caIlluminantIndex;
        public short caRedGamma;
        public short caGreenGamma;
        public short caBlueGamma;
        public short caReferenceBlack;
        public short caReferenceWhite;
        public short caContrast;
        public short caBrightness;
        public short caColorfulness;
        public short caRedGreenTint;
    }

    public struct COMMCONFIG
    {
        public int dwSize;
        public short wVersion;
        public short wReserved;
        public DCB dcbx;
        public int dwProviderSubType;
        public int dwProviderOffset;
        public int dwProviderSize;
        public byte wcProviderData;
    }

    public struct COMMPROP
    {
        public short wPacketLength;
        public short wPacketVersion;
        public int dwServiceMask;
        public int dwReserved1;
        public int dwMaxTxQueue;
        public int dwMaxRxQueue;
        public int dwMaxBaud;
        public int dwProvSubType;
        public int dwProvCapabilities;
        public int dwSettableParams;
        public int dwSettableBaud;
        public short wSettableData;
        public short wSettableStopParity;
        public int dwCurrentTxQueue;
        public int dwCurrentRxQueue;
        public int dwProvSpec1;
        public int dwProvSpec2;
        /// <summary>
        /// ByValArray copies SizeConst elements inline into the struct rather than marshaling a
        /// pointer, so the array must be allocated with that length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public short[] wcProvChar;
    }

    public struct COMMTIMEOUTS
    {
        /// <summary>
        /// Total read timeout = multiplier × bytes requested + constant. At 10 ms per byte for 100
        /// bytes plus 500, that is 1500 ms.
        /// </summary>
        public int ReadIntervalTimeout;
        public int ReadTotalTimeoutMultiplier;
        public int ReadTotalTimeoutConstant;
        public int WriteTotalTimeoutMultiplier;
        public int WriteTotalTimeoutConstant;
    }

    public struct COMPAREITEMSTRUCT
    {
        public int CtlType;
        public int CtlID;
        public System.IntPtr hwndItem;
        public int itemID1;
        public int itemData1;
        public int itemID2;
        public int itemData2;
    }

    public struct COMSTAT
    {
        /// <summary>
        /// Several one-bit status flags packed into one int. Test them with masks.
        /// </summary>
        public int fBitFields;
        public int cbInQue;
        public int cbOutQue;
    }

    public struct CONSOLE_CURSOR_INFO
    {
        public int dwSize;
        /// <summary>
        /// A native BOOL: any nonzero value shows the cursor.
        /// </summary>
        public int bVisible;
    }

    public struct CREATESTRUCT
    {
        public System.IntPtr lpCreateParams;
        public System.IntPtr hInstance;
        public System.IntPtr hMenu;
        public System.IntPtr hwndParent;
        /// <summary>
        /// The order cy, cx, y, x matches the native struct, so it must not be sorted.
        /// </summary>
        public int cy;
        public int cx;
        public int y;
        public int x;
        public int style;
        public System.IntPtr lpszName;
        public System.IntPtr lpszClass;
        public int dwExStyle;
    }

    public struct DCB
    {
        public int DCBlength;
        public int BaudRate;
        /// <summary>
        /// fBinary, fParity and the other flags share this one int as separate bits.
        /// </summary>
        public int fBitFields;
        public short wReserved;
        public short XonLim;
        public short XoffLim;
        public byte ByteSize;
        public byte Parity;
        public byte StopBits;
        public byte XonChar;
        public byte XoffChar;
        public byte ErrorChar;
        public byte EofChar;
        public byte EvtChar;
        public short wReserved1;
    }

    public struct FONTSIGNATURE
    {
        /// <summary>
        /// The marshaler copies 4 and 2 ints inline, giving 16 + 8 = 24 bytes. Both arrays must be
        /// allocated at exactly these lengths.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] fsUsb;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public int[] fsCsb;
    }

    public struct RECT
    {
        /// <summary>
        /// Width is right − left and height is bottom − top, so left 10 and right 110 give 100.
        /// </summary>
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public struct RGBQUAD
    {
        /// <summary>
        /// The bytes are stored blue, green, red as in DIB color tables, not in RGB order.
        /// </summary>
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }

    public struct RGBTRIPLE
    {
        public byte rgbtBlue;
        public byte rgbtGreen;
        public byte rgbtRed;
    }
}
