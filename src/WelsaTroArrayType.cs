using System;

namespace WelsaTro
{
    /// <summary>
    /// Describes the array and rooms type.
    /// </summary>
    [Serializable]
    public enum WelsaTroArrayType : byte { Linear, Sinus, Cosinus, Round, RoundExtra, Mixer }
}
