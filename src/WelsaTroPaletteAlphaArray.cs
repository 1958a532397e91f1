/*
 * Builds, compares and stores the alpha ramps of a palette and keeps them with single colors,
 * single alphas and color ramps in one container. WelsaTroPaletteAlphaArray either generates its
 * byte array from a few parameters through TDDrawSurface helpers or wraps a custom array (Mixer).
 * WelsaTroPaletteArgs holds each kind twice: a list that keeps insertion order and is what gets
 * written out, and a dictionary keyed by value for duplicate checks. Save and Load move the four
 * lists through IOBinaryWriter and IOBinaryReader in one fixed order (alphas, colors, alpha
 * arrays, color arrays), each block headed by an Int32 count, so the two methods must change
 * together.
 */
namespace WelsaTro
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using TDDraw;
    using IOSystem;

    //+ WelsaTroPaletteAlphaArray
    [Serializable]
    public class WelsaTroPaletteAlphaArray : WelsaTroPaletteItem
    {
        //- Array的类型
        public WelsaTroArrayType Type;

        //- Array的编号
        [NonSerialized]
        public Int32 Index;

        //- Alpha开始,计算开始
        public Byte AlphaBegin;

        //- Alpha在之间,计算中间数量的颜色
        public Byte AlphaBetween;

        //- Alpha中间
        public Byte AlphaMiddle;

        //- Alpha结束,计算结束
        public Byte AlphaEnd;

        //- 系数，按百分比计算，读取时要在0到100之间
        public Int32 FactorBetween;
        /// <summary>
        /// Factor is the first curve parameter; the generating constructors pass Factor / 100 as a
        /// Double, so 75 becomes 0.75, and the linear constructor fixes it at 100.
        /// </summary>
        public Int32 Factor;

        //+ Alpha数组，用来组成颜色数组
        public Byte[] AlphaArray;
        /// <summary>
        /// Free text written and read only for Mixer arrays; no constructor here sets it.
        /// </summary>
        public String AlphaMath;

        //+ 初始化
        public WelsaTroPaletteAlphaArray() { }
        // Count : 数组的长度至少为2
        // Alpha
        public WelsaTroPaletteAlphaArray(Int32 Count, Byte AlphaBegin, Byte AlphaEnd)
        {
            // Lengths below 2 are raised rather than rejected, so Count 0 or 1 yields a two-entry
            // ramp.
            if (Count < 2) Count = 2;
            this.Type = WelsaTroArrayType.Linear;
            this.AlphaBegin = AlphaBegin;
            // AlphaBetween and AlphaMiddle are filled from the endpoints so that every field has a
            // value even though a linear ramp only uses begin and end.
            this.AlphaBetween = AlphaBegin;
            this.AlphaMiddle = AlphaEnd;
            this.AlphaEnd = AlphaEnd;
            this.Factor = 100;
            this.FactorBetween = 50;
            // Only Count, AlphaBegin and AlphaEnd are kept besides the result, which is enough for
            // Load to regenerate the same array from the saved parameters.
            this.AlphaArray = TDDrawSurface.CreateLiniearAlpha(Count, AlphaBegin, AlphaEnd);
        }
        public WelsaTroPaletteAlphaArray(Int32 Count, Int32 Factor, Byte AlphaBegin, Byte AlphaEnd)
        {
            if (Count < 2) Count = 2;
            this.Type = WelsaTroArrayType.Sinus;
            this.AlphaBegin = AlphaBegin;
            this.AlphaBetween = AlphaBegin;
            this.AlphaMiddle = AlphaEnd;
            this.AlphaEnd = AlphaEnd;
            this.Factor = Factor;
            this.FactorBetween = 50;
            // The percentage is turned into a fraction here; Factor 40 is passed as 0.4.
            this.AlphaArray = TDDrawSurface.CreateSinusAlpha(Count, (Double) Factor / 100, AlphaBegin, AlphaEnd);
        }
        // Count = 3 : 数组的长度要大于2
        // Factor : 分配系数
        // Alpha
        public WelsaTroPaletteAlphaArray(Int32 Count, Int32 Factor, Byte AlphaBegin, Byte AlphaMiddle, Byte AlphaEnd)
        {
            // A three-point curve needs at least three entries, so Count is raised to 3.
            if (Count < 3) Count = 3;
            this.Type = WelsaTroArrayType.Round;
            this.AlphaBegin = AlphaBegin;
            this.AlphaBetween = AlphaBegin;
            this.AlphaMiddle = AlphaMiddle;
            this.AlphaEnd = AlphaEnd;
            this.Factor = Factor;
            this.FactorBetween = 50;
            // AlphaMiddle is the middle control value; FactorBetween stays at its default 50 and
            // is not used by this overload.
            this.AlphaArray = TDDrawSurface.CreateRoundAlpha(Count, (Double) Factor / 100, AlphaBegin, AlphaMiddle, AlphaEnd);
        }
        // Count = 4 : 数组的长度要大于3
        // Factor : 正极分配系数
        // FactorBetween : 负极分配系数
        // Alpha
        public WelsaTroPaletteAlphaArray(Int32 Count, Int32 Factor, Int32 FactorBetween, Byte AlphaBegin, Byte AlphaBetween, Byte AlphaMiddle, Byte AlphaEnd)
        {
            // Four control values need at least four entries, so Count is raised to 4.
            if (Count < 4) Count = 4;
            this.Type = WelsaTroArrayType.RoundExtra;
            this.AlphaBegin = AlphaBegin;
            this.AlphaBetween = AlphaBetween;
            this.AlphaMiddle = AlphaMiddle;
            this.AlphaEnd = AlphaEnd;
            this.Factor = Factor;
            this.FactorBetween = FactorBetween;
            // Both factors are passed as fractions, for example Factor 60 and FactorBetween 30
            // become 0.6 and 0.3.
            this.AlphaArray = TDDrawSurface.CreateRoundAlpha(Count, (Double) Factor / 100, (Double) FactorBetween / 100, AlphaBegin, AlphaBetween, AlphaMiddle, AlphaEnd);
        }

        // AlphaArray : 自定义的Alpha数组
        public WelsaTroPaletteAlphaArray(Byte[] AlphaArray)
        {
            // The caller's array is kept as given and the curve parameters stay at their defaults;
            // Save writes the bytes themselves for this type.
            this.Type = WelsaTroArrayType.Mixer;
            // The array must hold at least one element because element 0 is read; AlphaBegin is
            // the key under which WelsaTroPaletteArgs groups the array.
            this.AlphaBegin = AlphaArray[0];
            this.AlphaArray = AlphaArray;
        }

        //- 等于判断
        public Boolean IsEqual(Byte[] AlphaArray)
        {
            // Index 0 is not compared below: AddAlphaArray only calls this for arrays already
            // grouped under the same AlphaBegin.
            if (AlphaArray == null) return false;
            if (this.AlphaArray.Length != AlphaArray.Length) return false;
            // For a 5-entry array End is 4; the last entry is checked first, then entries 1 to 3.
            Int32 End = this.AlphaArray.Length - 1;
            if (this.AlphaArray[End] != AlphaArray[End]) return false;
            for (Int32 I = 1; I < End; I++)
            {
                if (this.AlphaArray[I] != AlphaArray[I]) return false;
            }
            return true;
        }

        //- 保存
        public Boolean Save(IOBinaryWriter Writer)
        {
            // The type byte comes first so Load can choose which fields follow.
            Writer.SetUInt8((Byte)this.Type);
            // Generated types store only their parameters and length, not the array; Mixer stores
            // the raw bytes. A type with no case writes only its byte.
            switch (this.Type)
            {
                // 线性
                case WelsaTroArrayType.Linear:
                    {
                        Writer.SetUInt8(this.AlphaBegin);
                        Writer.SetUInt8(this.AlphaEnd);
                        // The length is written last in each generated layout, and Load reads it
                        // last.
                        Writer.SetInt32(this.AlphaArray.Length);
                        break;
                    }
                // C型曲线
                case WelsaTroArrayType.Cosinus:
                    {
                        Writer.SetUInt8(this.AlphaBegin);
                        Writer.SetUInt8(this.AlphaEnd);
                        Writer.SetInt32(this.Factor);
                        Writer.SetInt32(this.AlphaArray.Length);
                        break;
                    }
                // X型曲线
                case WelsaTroArrayType.Sinus:
                    {
                        Writer.SetUInt8(this.AlphaBegin);
                        Writer.SetUInt8(this.AlphaEnd);
                        Writer.SetInt32(this.Factor);
                        Writer.SetInt32(this.AlphaArray.Length);
                        break;
                    }
                // V型曲线
                case WelsaTroArrayType.Round:
                    {
                        Writer.SetUInt8(this.AlphaBegin);
                        Writer.SetUInt8(this.AlphaMiddle);
                        Writer.SetUInt8(this.AlphaEnd);
                        Writer.SetInt32(this.Factor);
                        Writer.SetInt32(this.AlphaArray.Length);
                        break;
                    }
                // X÷X型曲线
                case WelsaTroArrayType.RoundExtra:
                    {
                        Writer.SetUInt8(this.AlphaBegin);
                        Writer.SetUInt8(this.AlphaBetween);
                        Writer.SetUInt8(this.AlphaMiddle);
                        Writer.SetUInt8(this.AlphaEnd);
                        Writer.SetInt32(this.Factor);
                        Writer.SetInt32(this.FactorBetween);
                        Writer.SetInt32(this.AlphaArray.Length);
                        break;
                    }
                // A custom array cannot be regenerated, so its bytes and AlphaMath are written in
                // full.
                case WelsaTroArrayType.Mixer:
                    {
                        Writer.SetByteArray(this.AlphaArray);
                        Writer.SetString(this.AlphaMath);
                        break;
                    }
            }
            // Success depends only on the writer's error flag after all writes.
            return !Writer.HasError;
        }

        //- 读取
        public static WelsaTroPaletteAlphaArray Load(IOBinaryReader Reader)
        {
            // The type byte selects the layout; each case reads fields in the same order the
            // matching Save case wrote them.
            WelsaTroArrayType Type = (WelsaTroArrayType)Reader.GetUInt8();
            switch (Type)
            {
                case WelsaTroArrayType.Linear:
                    {
                        Byte AlphaBegin = Reader.GetUInt8();
                        Byte AlphaEnd = Reader.GetUInt8();
                        Int32 Count = Reader.GetInt32();
                        // Counts from 1 to 256 are accepted; a stored 1 passes here and the
                        // constructor then raises it to 2.
                        if (Count < 1 || Count > 256) return null;
                        return new WelsaTroPaletteAlphaArray(Count, AlphaBegin, AlphaEnd);
                    }
                // Reads the same layout as Sinus and is rebuilt through the same four-argument
                // constructor.
                case WelsaTroArrayType.Cosinus:
                    {
                        Byte AlphaBegin = Reader.GetUInt8();
                        Byte AlphaEnd =Reader.GetUInt8();
                        Int32 Factor = Reader.GetInt32();
                        Int32 Count = Reader.GetInt32();
                        if (Count < 1 || Count > 256) return null;
                        // Factor must be a whole percentage from 0 to 100, otherwise the record is
                        // refused.
                        if (Factor < 0 || Factor > 100) return null;
                        return new WelsaTroPaletteAlphaArray(Count, Factor, AlphaBegin, AlphaEnd);
                    }
                case WelsaTroArrayType.Sinus:
                    {
                        Byte AlphaBegin = Reader.GetUInt8();
                        Byte AlphaEnd = Reader.GetUInt8();
                        Int32 Factor = Reader.GetInt32();
                        Int32 Count = Reader.GetInt32();
                        if (Count < 1 || Count > 256) return null;
                        if (Factor < 0 || Factor > 100) return null;
                        return new WelsaTroPaletteAlphaArray(Count, Factor, AlphaBegin, AlphaEnd);
                    }
                case WelsaTroArrayType.Round:
                    {
                        Byte AlphaBegin = Reader.GetUInt8();
                        Byte AlphaMiddle = Reader.GetUInt8();
                        Byte AlphaEnd = Reader.GetUInt8();
                        Int32 Factor = Reader.GetInt32();
                        Int32 Count = Reader.GetInt32();
                        if (Count < 1 || Count > 256) return null;
                        if (Factor < 0 || Factor > 100) return null;
                        return new WelsaTroPaletteAlphaArray(Count, Factor, AlphaBegin, AlphaMiddle, AlphaEnd);
                    }
                case WelsaTroArrayType.RoundExtra:
                    {
                        Byte AlphaBegin = Reader.GetUInt8();
                        Byte AlphaBetween = Reader.GetUInt8();
                        Byte AlphaMiddle = Reader.GetUInt8();
                        Byte AlphaEnd = Reader.GetUInt8();
                        Int32 Factor = Reader.GetInt32();
                        Int32 FactorBetween = Reader.GetInt32();
                        Int32 Count = Reader.GetInt32();
                        if (Count < 1 || Count > 256) return null;
                        if (Factor < 0 || Factor > 100) return null;
                        // Both factors are range-checked separately; either one out of range
                        // returns null.
                        if (FactorBetween < 0 || FactorBetween > 100) return null;
                        return new WelsaTroPaletteAlphaArray(Count, Factor, FactorBetween, AlphaBegin, AlphaBetween, AlphaMiddle, AlphaEnd);
                    }
                case WelsaTroArrayType.Mixer:
                    {
                        // The parameterless constructor is used so AlphaArray and AlphaMath can be
                        // set straight from the stream.
                        WelsaTroPaletteAlphaArray Item = new WelsaTroPaletteAlphaArray();
                        Item.Type = WelsaTroArrayType.Mixer;
                        Item.AlphaArray = Reader.GetByteArray();
                        // An empty or missing array is refused before element 0 is read for
                        // AlphaBegin.
                        if (Item.AlphaArray == null || Item.AlphaArray.Length == 0) return null;
                        Item.AlphaBegin = Item.AlphaArray[0];
                        Item.AlphaMath = Reader.GetString();
                        return Item;
                    }
                // An unknown type byte returns null; WelsaTroPaletteArgs.Load then stops the whole
                // load.
                default:
                    {
                        return null;
                    }
            }
        }
    }

    //+ WelsaTroPaletteArgs
    public class WelsaTroPaletteArgs
    {
        //+ 数据定义
        //- Key的字典
        public Dictionary<UInt32, WelsaTroPaletteColor> ColorDictionary;
        /// <summary>
        /// Maps a begin color to every color array that starts with it, so duplicate checks only
        /// compare arrays sharing that key.
        /// </summary>
        public Dictionary<UInt32, List<WelsaTroPaletteColorArray>> ColorArrayDictionary;
        public Dictionary<Byte, WelsaTroPaletteAlpha> AlphaDictionary;
        /// <summary>
        /// Keyed by AlphaBegin, holding every alpha array that starts with that value.
        /// </summary>
        public Dictionary<Byte, List<WelsaTroPaletteAlphaArray>> AlphaArrayDictionary;

        //- 数据列表
        public List<WelsaTroPaletteColor> ColorList;
        public List<WelsaTroPaletteColorArray> ColorArrayList;
        public List<WelsaTroPaletteAlpha> AlphaList;
        public List<WelsaTroPaletteAlphaArray> AlphaArrayList;

        //+ 初始化
        public WelsaTroPaletteArgs()
        {
            this.ColorDictionary = new Dictionary<UInt32, WelsaTroPaletteColor>();
            this.ColorArrayDictionary = new Dictionary<UInt32, List<WelsaTroPaletteColorArray>>();
            this.AlphaDictionary = new Dictionary<Byte, WelsaTroPaletteAlpha>();
            this.AlphaArrayDictionary = new Dictionary<Byte, List<WelsaTroPaletteAlphaArray>>();
            this.ColorList = new List<WelsaTroPaletteColor>();
            this.ColorArrayList = new List<WelsaTroPaletteColorArray>();
            this.AlphaList = new List<WelsaTroPaletteAlpha>();
            this.AlphaArrayList = new List<WelsaTroPaletteAlphaArray>();
        }

        //+ 安装测试样本
        //- 测试颜色,测试颜色的数量，添加到包含Dictionary和List的表中
        public void InstallColorTest()
        {
            // Fills the color tables with 140 random ARGB values.
            Random Controler = new Random();
            for (Int32 I = 0; I < 140; I++)
            {
                // 生成Color
                UInt32 Color = TDDrawSurface.GetColorUFromARGB(Controler.Next(0, 256), Controler.Next(0, 256), Controler.Next(0, 256), Controler.Next(0, 256));
                WelsaTroPaletteColor PaletteItem = new WelsaTroPaletteColor(false, Color);
                // 添加列表
                this.ColorList.Add(PaletteItem);
                // A repeated random color replaces the dictionary entry, but the list keeps both
                // items, so the list can be longer than the dictionary.
                this.ColorDictionary[Color] = PaletteItem;
            }
        }
        //- 测试Alpha,测试Alpha的数量，添加到包含Dictionary和List的表中
        public void InstallAlphaTest()
        {
            // Fills the alpha tables with 140 random values; with only 256 possible bytes, repeats
            // are likely.
            Random Controler = new Random();
            for (Int32 I = 0; I < 140; I++)
            {
                // 生成Alpha
                Byte Alpha = (Byte)Controler.Next(0, 256);
                WelsaTroPaletteAlpha PaletteItem = new WelsaTroPaletteAlpha(false, Alpha);
                // 添加列表
                this.AlphaList.Add(new WelsaTroPaletteAlpha(false, Alpha));
                // As with colors, a repeated value leaves one dictionary entry while the list
                // keeps every draw.
                this.AlphaDictionary[Alpha] = PaletteItem;
            }
        }

        //+ 添加颜色
        public Boolean AddColor(UInt32 Color)
        {
            // A color already present is left unchanged and false is returned; only new colors
            // reach both tables.
            if (this.ColorDictionary.ContainsKey(Color)) return false;
            WelsaTroPaletteColor PaletteItem = new WelsaTroPaletteColor(false, Color);
            this.ColorDictionary[Color] = PaletteItem;
            this.ColorList.Add(PaletteItem);
            return true;
        }
        public Boolean AddColor(Boolean UserSelect, UInt32 Color)
        {
            // For an existing color only the UserSelect flag is overwritten, and false reports
            // that nothing was added.
            if (this.ColorDictionary.ContainsKey(Color))
            {
                this.ColorDictionary[Color].UserSelect = UserSelect;
                return false;
            }
            WelsaTroPaletteColor PaletteItem = new WelsaTroPaletteColor(UserSelect, Color);
            this.ColorDictionary[Color] = PaletteItem;
            this.ColorList.Add(PaletteItem);
            return true;
        }
        /// <summary>
        /// Applies the same rule as AddColor(Boolean, UInt32) to each entry; a null list does
        /// nothing.
        /// </summary>
        public void AddColorRange(Boolean UserSelect, List<UInt32> ColorList)
        {
            if (ColorList == null) return;
            foreach (UInt32 Color in ColorList)
            {
                // A color repeated inside the input list is added once; its later occurrences only
                // reset the flag.
                if (this.ColorDictionary.ContainsKey(Color))
                {
                    this.ColorDictionary[Color].UserSelect = UserSelect;
                    continue;
                }
                WelsaTroPaletteColor PaletteItem = new WelsaTroPaletteColor(UserSelect, Color);
                this.ColorDictionary[Color] = PaletteItem;
                this.ColorList.Add(PaletteItem);
            }
        }

        //+ 添加Alpha
        public Boolean AddAlpha(Byte Alpha)
        {
            // Same rule as AddColor: existing alphas are not changed and false is returned.
            if (this.AlphaDictionary.ContainsKey(Alpha)) return false;
            WelsaTroPaletteAlpha PaletteItem = new WelsaTroPaletteAlpha(false, Alpha);
            this.AlphaDictionary[Alpha] = PaletteItem;
            this.AlphaList.Add(PaletteItem);
            return true;
        }
        public Boolean AddAlpha(Boolean UserSelect, Byte Alpha)
        {
            if (this.AlphaDictionary.ContainsKey(Alpha))
            {
                // Overwrites the flag of the existing alpha, so the last call decides its
                // UserSelect value.
                this.AlphaDictionary[Alpha].UserSelect = UserSelect;
                return false;
            }
            WelsaTroPaletteAlpha PaletteItem = new WelsaTroPaletteAlpha(UserSelect, Alpha);
            this.AlphaDictionary[Alpha] = PaletteItem;
            this.AlphaList.Add(PaletteItem);
            return true;
        }
        /// <summary>
        /// Delegates each value to AddAlpha, so duplicates only update their flag.
        /// </summary>
        public void AddAlphaRange(Boolean UserSelect, List<Byte> AlphaList)
        {
            if (AlphaList == null) return;
            foreach (Byte Alpha in AlphaList)
            {
                this.AddAlpha(UserSelect, Alpha);
            }
        }

        //+ 添加一个颜色的数组
        public Boolean AddColorArray(WelsaTroPaletteColorArray Item)
        {
            // Arrays are grouped by ColorBegin, and the new one is refused if any array in its
            // group already has equal contents.
            if (Item == null) return false;
            List<WelsaTroPaletteColorArray> ItemList;
            if (this.ColorArrayDictionary.TryGetValue(Item.ColorBegin, out ItemList))
            {
                foreach (WelsaTroPaletteColorArray OldItem in ItemList)
                {
                    if (OldItem.IsEqual(Item.ColorArray)) return false;
                }
            }
            // TryGetValue leaves ItemList null when the key is missing, so a new group is created
            // and stored before adding.
            if (ItemList == null)
            {
                ItemList = new List<WelsaTroPaletteColorArray>();
                this.ColorArrayDictionary[Item.ColorBegin] = ItemList;
            }
            // The item goes into both its group and the ordered list, keeping the two views in
            // step.
            ItemList.Add(Item);
            this.ColorArrayList.Add(Item);
            return true;
        }

        //- 添加一个Alpha的数组
        public Boolean AddAlphaArray(WelsaTroPaletteAlphaArray Item)
        {
            // Same scheme as AddColorArray, keyed by AlphaBegin and compared with IsEqual.
            if (Item == null) return false;
            List<WelsaTroPaletteAlphaArray> ItemList;
            if (this.AlphaArrayDictionary.TryGetValue(Item.AlphaBegin, out ItemList))
            {
                foreach (WelsaTroPaletteAlphaArray OldItem in ItemList)
                {
                    // An equal array under the same AlphaBegin means the item is dropped and false
                    // is returned.
                    if (OldItem.IsEqual(Item.AlphaArray)) return false;
                }
            }
            if (ItemList == null)
            {
                ItemList = new List<WelsaTroPaletteAlphaArray>();
                this.AlphaArrayDictionary[Item.AlphaBegin] = ItemList;
            }
            ItemList.Add(Item);
            this.AlphaArrayList.Add(Item); 
            return true;
        }

        //+ 保存
        public Boolean Save(IOBinaryWriter Writer)
        {
            //- 1,保存alpha
            Writer.SetInt32(this.AlphaList.Count);
            // Each alpha is written as a Boolean flag followed by one byte, matching Load's read
            // order.
            foreach (WelsaTroPaletteAlpha Item in this.AlphaList)
            {
                Writer.SetBoolean(Item.UserSelect);
                Writer.SetUInt8(Item.Alpha);
            }
            //- 2保存颜色
            Writer.SetInt32(this.ColorList.Count);
            // Each color is written as a Boolean flag followed by a UInt32.
            foreach (WelsaTroPaletteColor Item in this.ColorList)
            {
                Writer.SetBoolean(Item.UserSelect);
                Writer.SetUInt32(Item.Color);
            }
            //- 3.1保存alpha数组
            Writer.SetInt32(this.AlphaArrayList.Count);
            // Index is set to each array's position in the saved list, restarting at 0 for the
            // color arrays.
            Int32 ID = 0;
            foreach (WelsaTroPaletteAlphaArray Item in this.AlphaArrayList)
            {
                Item.Index = ID++;
                // The first array that fails to save stops the whole save with false.
                if (!Item.Save(Writer)) return false;
            }
            //- 3.2保存颜色数组
            Writer.SetInt32(this.ColorArrayList.Count);
            ID = 0;
            foreach (WelsaTroPaletteColorArray Item in this.ColorArrayList)
            {
                Item.Index = ID++;
                if (!Item.Save(Writer)) return false;
            }
            return true;
        }

        //- 读取
        public static WelsaTroPaletteArgs Load(IOBinaryReader Reader)
        {
            // Reads the four blocks in the order Save wrote them; any negative count or reader
            // error returns null and discards the partial result.
            WelsaTroPaletteArgs PaletteArgs = new WelsaTroPaletteArgs();
            //- 1,读取alpha列表
            Int32 AlphaCount = Reader.GetInt32();
            if (AlphaCount < 0) return null;
            for (Int32 I = 0; I < AlphaCount; I++)
            {
                // The flag is read before the alpha byte; C# evaluates arguments left to right, so
                // this order matches Save.
                WelsaTroPaletteAlpha Item = new WelsaTroPaletteAlpha(Reader.GetBoolean(), Reader.GetUInt8());
                PaletteArgs.AlphaList.Add(Item);
                // A repeated alpha in the stream keeps both list entries but leaves only the last
                // one in the dictionary.
                PaletteArgs.AlphaDictionary[Item.Alpha] = Item;
                // The error flag is checked after each item, so a truncated stream stops at the
                // first failed read.
                if (Reader.HasError) return null;
            }
            //- 2,读取颜色列表
            Int32 ColorCount = Reader.GetInt32();
            if (ColorCount < 0) return null;
            for (Int32 I = 0; I < ColorCount; I++)
            {
                WelsaTroPaletteColor Item = new WelsaTroPaletteColor(Reader.GetBoolean(), Reader.GetUInt32());
                PaletteArgs.ColorList.Add(Item);
                PaletteArgs.ColorDictionary[Item.Color] = Item;
                if (Reader.HasError) return null;
            }
            //- 3.1读取alpha数组
            Int32 AlphaArrayCount = Reader.GetInt32();
            if (AlphaArrayCount < 0) return null;
            for (Int32 I = 0; I < AlphaArrayCount; I++)
            {
                // A null item, such as an unknown type byte or an out-of-range count, ends the
                // load.
                WelsaTroPaletteAlphaArray Item = WelsaTroPaletteAlphaArray.Load(Reader);
                if (Item == null) return null;
                // Goes through AddAlphaArray, so an array equal to one already loaded under the
                // same AlphaBegin is dropped and the list can end up shorter than AlphaArrayCount.
                PaletteArgs.AddAlphaArray(Item);
                if (Reader.HasError) return null;
            }
            //- 3.2读取颜色数组
            Int32 ColorArrayCount = Reader.GetInt32();
            if (ColorArrayCount < 0) return null;
            for (Int32 I = 0; I < ColorArrayCount; I++)
            {
                WelsaTroPaletteColorArray Item = WelsaTroPaletteColorArray.Load(Reader);
                if (Item == null) return null;
                // Color arrays are deduplicated the same way through AddColorArray.
                PaletteArgs.AddColorArray(Item);
                if (Reader.HasError) return null;
            }
            // Index values are not restored here; they are set only by Save.
            return PaletteArgs;
        }
    }
}
