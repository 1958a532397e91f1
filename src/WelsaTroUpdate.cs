namespace WelsaTro
{
    /// <summary>
    /// Describes the window update after changing a picture paint value.
    /// </summary>
    public enum WelsaTroUpdate
    {
        ///<summary>Indicates the index of the tool.</summary>
        PaintToolIndex,
        ///<summary>Indicates the size of the line.</summary>
        PaintLineSize,
        ///<summary>Indicates the size of the circle.</summary>
        PaintRoundSize,
        ///<summary>Indicates the angle of rotation.</summary>
        PaintRotationAngle,
        ///<summary>Indicates the value of the paint color.</summary>
        PaintColor,
        ///<summary>Indicates the value of the array color.</summary>
        PaintColorArray,
        ///<summary>Indicates the value of the paint alpha.</summary>
        PaintAlpha,
        /// <summary>Indicates the value of the array alpha.</summary>
        PaintAlphaArray,
        /// <summary>Indicates the value of the magnifying zoom.</summary>
        ImageZoom,
        /// <summary>Indicates if group image selection is on.</summary>
        ImageGroup,
        /// <summary>Indicates the angle of rotation.</summary>
        ImageRotationAngle,
        /// <summary>Indicates the index of the tool.</summary>
        ImageToolIndex,
        /// <summary>Indicates if the image is over.</summary>
        ImageOver,
        /// <summary>Indicates if the image is in preview mode.</summary>
        ImagePreview,
        /// <summary>Indicates that a main layer has been added.</summary>
        ProjectMainAdd,
        /// <summary>Indicates that a main layer has been removed.</summary>
        ProjectMainRemove,
        /// <summary>Indicates that a work layer has been added.</summary>
        ProjectWorkAdd,
        /// <summary>Indicates that a work layer has been removed.</summary>
        ProjectWorkRemove,
        /// <summary>Indicates that a paint layer has been added.</summary>
        ProjectPaintAdd,
        /// <summary>Indicates that a paint layer has been removed.</summary>
        ProjectPaintRemove,
        /// <summary>Indicates active layer image has been updated.</summary>
        ProjectImage,
        /// <summary>Indicates that the images were updated.</summary>
        SettingImage,
        /// <summary>Indicates that the memory was updated.</summary>
        SettingMemory,
        /// <summary>Indicates the index of the text tool.</summary>
        TextToolIndex,
        /// <summary>Indicates the angle of text rotation.</summary>
        TextRotationAngle,
        /// <summary>Indicates if there is text in the Windows clipboard.</summary>
        TextClipboard,
        /// <summary>Indicates the index of the animation tool.</summary>
        AnimationToolIndex,
        /// <summary>Indicates the index of the image button.</summary>
        AnimationImageButtonIndex
    }
}
