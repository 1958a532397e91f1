/*
 * Defines palette entries: a single colour, an alpha value and a colour array, which share the
 * Select and UserSelect flags of WelsaTroPaletteItem. A colour array is either generated from stop
 * colours, a percent factor and a count through the TDDrawSurface helpers, or taken as given for
 * the Mixer type. Save writes a type byte, then only the generating parameters and the length, or
 * for Mixer the full array plus four strings. Load reads the same layout back and rebuilds the
 * array through the constructors, returning null for an unknown type byte or an out-of-range count
 * or factor.
 */
using System;
using System.Text;

namespace WelsaTro
{
    /// <summary>
    /// The selection flags are marked NonSerialized, so binary serialization skips them and they
    /// come back as false.
    /// </summary>
    [Serializable]
    public class WelsaTroPaletteItem
    {
        [NonSerialized]
        public bool Select;
        [NonSerialized]
        public bool UserSelect;
    }

    public class WelsaTroPaletteColor : WelsaTroPaletteItem
    {
        public uint Color;

        public WelsaTroPaletteColor()
        {}

        /// <summary>
        /// Sets UserSelect from the argument; Select keeps its default.
        /// </summary>
        public WelsaTroPaletteColor(bool UserSelect, uint Color)
        {
            this.UserSelect = UserSelect;
            this.Color = Color;
        }
    }

    [Serializable]
    public class WelsaTroPaletteColorArray : WelsaTroPaletteItem
    {
        /// <summary>
        /// True when any defining stop, or for Mixer any entry, is below 0xff000000, meaning its
        /// alpha byte is under 0xFF.
        /// </summary>
        public bool HasAlpha;
        public WelsaTroArrayType Type;
        [NonSerialized]
        public int Index;
        /// <summary>
        /// Stops the array is generated from. Constructors that take fewer stops copy ColorBegin
        /// into ColorBetween and ColorEnd into ColorMiddle, so every stop field holds a colour.
        /// </summary>
        public uint ColorBegin;
        public uint ColorBetween;
        public uint ColorMiddle;
        public uint ColorEnd;
        /// <summary>
        /// Percentages: Load accepts 0 to 100, and the constructors divide by 100d, so 75 becomes
        /// 0.75.
        /// </summary>
        public int FactorBetween;
        public int Factor;
        public uint[] ColorArray;
        /// <summary>
        /// Stored and round-tripped only for the Mixer type; nothing in this class evaluates them.
        /// </summary>
        public string AlphaMath;
        public string RedMath;
        public string GreenMath;
        public string BlueMath;

        public WelsaTroPaletteColorArray()
        { }

        public WelsaTroPaletteColorArray(int Count, uint ColorBegin, uint ColorEnd)
        {
            // A count below two is raised to two.
            if (Count < 2) Count = 2;

            this.Type = WelsaTroArrayType.Linear;
            this.ColorBegin = ColorBegin;
            this.ColorBetween = ColorBegin;
            this.ColorMiddle = ColorEnd;
            this.ColorEnd = ColorEnd;
            // Factor 100 and FactorBetween 50 are recorded as defaults; Save writes neither for
            // Linear.
            this.Factor = 100;
            this.FactorBetween = 50;

            this.ColorArray = TDDraw.TDDrawSurface.CreateLiniearColor(Count, ColorBegin, ColorEnd);
            // Stops are checked one at a time, and the check ends after the first translucent
            // stop.
            if (ColorBegin < 0xff000000)
            {
                HasAlpha = true;
                return;
            }
            if (ColorEnd < 0xff000000)
            {
                HasAlpha = true;
            }
        }

        public WelsaTroPaletteColorArray(int Count, int Factor, uint ColorBegin, uint ColorEnd)
        {
            if (Count < 2) Count = 2;

            this.Type = WelsaTroArrayType.Sinus;
            this.ColorBegin = ColorBegin;
            this.ColorBetween = ColorBegin;
            this.ColorMiddle = ColorEnd;
            this.ColorEnd = ColorEnd;
            this.Factor = Factor;
            this.FactorBetween = 50;

            // Factor / 100d is a floating-point division, so a factor of 33 passes 0.33 rather
            // than 0.
            this.ColorArray = TDDraw.TDDrawSurface.CreateSinusColor(Count, (double)(Factor / 100d), ColorBegin, ColorEnd);
            if (ColorBegin < 0xff000000)
            {
                HasAlpha = true;
                return;
            }
            if (ColorEnd < 0xff000000)
            {
                HasAlpha = true;
            }
        }

        public WelsaTroPaletteColorArray(int Count, int Factor, uint ColorBegin, uint ColorMiddle, uint ColorEnd)
        {
            // Three stops need at least three entries.
            if (Count < 3) Count = 3;

            this.Type = WelsaTroArrayType.Round;
            this.ColorBegin = ColorBegin;
            this.ColorBetween = ColorBegin;
            this.ColorMiddle = ColorMiddle;
            this.ColorEnd = ColorEnd;
            this.Factor = Factor;
            this.FactorBetween = 50;

            this.ColorArray = TDDraw.TDDrawSurface.CreateRoundColor(Count, (double)(Factor / 100d), ColorBegin, ColorMiddle, ColorEnd);
            if (ColorBegin < 0xff000000)
            {
                HasAlpha = true;
                return;
            }
            if (ColorMiddle < 0xff000000)
            {
                HasAlpha = true;
                return;
            }
            if (ColorEnd < 0xff000000)
            {
                HasAlpha = true;
            }
        }

        public WelsaTroPaletteColorArray(int Count, int Factor, int FactorBetween, uint ColorBegin, uint ColorBetween, uint ColorMiddle, uint ColorEnd)
        {
            // Four stops need at least four entries.
            if (Count < 4) Count = 4;

            this.Type = WelsaTroArrayType.RoundExtra;
            this.ColorBegin = ColorBegin;
            this.ColorBetween = ColorBetween;
            this.ColorMiddle = ColorMiddle;
            this.ColorEnd = ColorEnd;
            this.Factor = Factor;
            this.FactorBetween = FactorBetween;

            this.ColorArray = TDDraw.TDDrawSurface.CreateRoundColor(Count, (double)(Factor / 100d), (double)(FactorBetween / 100d), ColorBegin, ColorBetween, ColorMiddle, ColorEnd);
            if (ColorBegin < 0xff000000)
            {
                HasAlpha = true;
                return;
            }
            if (ColorBetween < 0xff000000)
            {
                HasAlpha = true;
                return;
            }
            if (ColorMiddle < 0xff000000)
            {
                HasAlpha = true;
                return;
            }
            if (ColorEnd < 0xff000000)
            {
                HasAlpha = true;
            }
        }

        /// <summary>
        /// Keeps the passed array itself as ColorArray and reads its first entry, so the array must
        /// hold at least one colour; Load checks this before calling.
        /// </summary>
        public WelsaTroPaletteColorArray(uint[] ColorArray)
        {
            Type = WelsaTroArrayType.Mixer;
            ColorBegin = ColorArray[0];
            this.ColorArray = ColorArray;
            // Stops scanning at the first entry below 0xff000000.
            foreach (uint Color in ColorArray)
            {
                if (Color < 0xff000000)
                {
                    HasAlpha = true;
                    break;
                }
            }
        }

        /// <summary>
        /// The length must match. The last entry is compared first as a quick reject, then indices
        /// 1 up to last-1. Index 0 is not compared, because callers only compare arrays filed under
        /// the same first entry.
        /// </summary>
        public bool IsEqual(uint[] ColorArray)
        {
            if (ColorArray == null) return false;

            if (this.ColorArray.Length != ColorArray.Length) return false;

            // With length 1, HalfIndex is 0 and only entry 0 is compared.
            int HalfIndex = this.ColorArray.Length - 1;

            if (this.ColorArray[HalfIndex] != ColorArray[HalfIndex]) return false;
            
            for (int i = 1; i < HalfIndex; i++)
            {
                if (this.ColorArray[i] != ColorArray[i]) return false;
            }
            
            return true;
        }

        /// <summary>
        /// Writes the type byte, then a type-specific layout that Load reads back in the same
        /// order. Generated arrays store only their parameters and length, because Load regenerates
        /// them. Returns false if the writer recorded an error at any point.
        /// </summary>
        public bool Save(IOSystem.IOBinaryWriter Writer)
        {
            Writer.SetUInt8((byte)Type);

            switch (Type)
            {
                case WelsaTroArrayType.Linear:
                    Writer.SetUInt32(ColorBegin);
                    Writer.SetUInt32(ColorEnd);
                    Writer.SetInt32(ColorArray.Length);
                    break;
                case WelsaTroArrayType.Cosinus:
                    Writer.SetUInt32(ColorBegin);
                    Writer.SetUInt32(ColorEnd);
                    Writer.SetInt32(Factor);
                    Writer.SetInt32(ColorArray.Length);
                    break;
                case WelsaTroArrayType.Sinus:
                    Writer.SetUInt32(ColorBegin);
                    Writer.SetUInt32(ColorEnd);
                    Writer.SetInt32(Factor);
                    Writer.SetInt32(ColorArray.Length);
                    break;
                case WelsaTroArrayType.Round:
                    Writer.SetUInt32(ColorBegin);
                    Writer.SetUInt32(ColorMiddle);
                    Writer.SetUInt32(ColorEnd);
                    Writer.SetInt32(Factor);
                    Writer.SetInt32(ColorArray.Length);
                    break;
                case WelsaTroArrayType.RoundExtra:
                    Writer.SetUInt32(ColorBegin);
                    Writer.SetUInt32(ColorBetween);
                    Writer.SetUInt32(ColorMiddle);
                    Writer.SetUInt32(ColorEnd);
                    Writer.SetInt32(Factor);
                    Writer.SetInt32(FactorBetween);
                    Writer.SetInt32(ColorArray.Length);
                    break;
                case WelsaTroArrayType.Mixer:
                    // A Mixer array cannot be regenerated, so the whole array and the four math
                    // strings are written.
                    Writer.SetUInt32Array(ColorArray);
                    Writer.SetString(AlphaMath);
                    Writer.SetString(RedMath);
                    Writer.SetString(GreenMath);
                    Writer.SetString(BlueMath);
                    break;
            }

            return !Writer.HasError;
        }

        /// <summary>
        /// Reads the layout Save writes. A count below 1 or above 256, or a factor outside 0..100,
        /// yields null. An accepted count of 1 is raised by the constructors to their minimum of 2,
        /// 3 or 4.
        /// </summary>
        public static WelsaTroPaletteColorArray Load(IOSystem.IOBinaryReader Reader)
        {
            // The type byte picks the layout; an unrecognised byte falls through to the final
            // return null.
            WelsaTroArrayType Type = (WelsaTroArrayType)Reader.GetUInt8();
            uint ColorB;
            uint ColorE;
            uint ColorM;
            uint ColorBB;
            int F;
            int Count;
            int FB;

            switch (Type)
            {
                case WelsaTroArrayType.Linear:
                    ColorB = Reader.GetUInt32();
                    ColorE = Reader.GetUInt32();
                    Count = Reader.GetInt32();
                    if (Count < 1 || Count > 256) return null;
                    return new WelsaTroPaletteColorArray(Count, ColorB, ColorE);
                case WelsaTroArrayType.Cosinus:
                    ColorB = Reader.GetUInt32();
                    ColorE = Reader.GetUInt32();
                    F = Reader.GetInt32();
                    Count = Reader.GetInt32();
                    if (Count < 1 || Count > 256) return null;
                    if (F < 0 || F > 100) return null;
                    return new WelsaTroPaletteColorArray(Count, F, ColorB, ColorE);
                case WelsaTroArrayType.Sinus:
                    ColorB = Reader.GetUInt32();
                    ColorE = Reader.GetUInt32();
                    F = Reader.GetInt32();
                    Count = Reader.GetInt32();
                    if (Count < 1 || Count > 256) return null;
                    if (F < 0 || F > 100) return null;
                    return new WelsaTroPaletteColorArray(Count, F, ColorB, ColorE);
                case WelsaTroArrayType.Round:
                    ColorB = Reader.GetUInt32();
                    ColorM = Reader.GetUInt32();
                    ColorE = Reader.GetUInt32();
                    F = Reader.GetInt32();
                    Count = Reader.GetInt32();
                    if (Count < 1 || Count > 256) return null;
                    if (F < 0 || F > 100) return null;
                    return new WelsaTroPaletteColorArray(Count, F, ColorB, ColorM, ColorE);
                case WelsaTroArrayType.RoundExtra:
                    ColorB = Reader.GetUInt32();
                    ColorBB = Reader.GetUInt32();
                    ColorM = Reader.GetUInt32();
                    ColorE = Reader.GetUInt32();
                    F = Reader.GetInt32();
                    FB = Reader.GetInt32();
                    Count = Reader.GetInt32();
                    if (Count < 1 || Count > 256) return null;
                    if (F < 0 || F > 100) return null;
                    if (FB < 0 || FB > 100) return null;
                    return new WelsaTroPaletteColorArray(Count, F, FB, ColorB, ColorBB, ColorM, ColorE);
                case WelsaTroArrayType.Mixer:
                    // A missing or empty array is rejected, since the Mixer constructor reads
                    // entry 0.
                    uint[] ColorArray = Reader.GetUInt32Array();
                    if (ColorArray == null || ColorArray.Length == 0) return null;
                    // The Mixer constructor sets ColorBegin and HasAlpha from the colours.
                    WelsaTroPaletteColorArray Palette = new WelsaTroPaletteColorArray(ColorArray);
                    // The strings are read after construction, in the order Save wrote them.
                    Palette.AlphaMath = Reader.GetString();
                    Palette.RedMath = Reader.GetString();
                    Palette.GreenMath = Reader.GetString();
                    Palette.BlueMath = Reader.GetString();
                    return Palette;
            }

            return null;
        }
    }

    /// <summary>
    /// Palette entry holding one alpha value, with the shared selection flags.
    /// </summary>
    public class WelsaTroPaletteAlpha : WelsaTroPaletteItem
    {
        public byte Alpha;

        public WelsaTroPaletteAlpha()
        { }

        public WelsaTroPaletteAlpha(bool UserSelect, byte Alpha)
        {
            this.UserSelect = UserSelect;
            this.Alpha = Alpha;
        }
    }
}
