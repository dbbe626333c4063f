using System.Net.Http;

namespace SoldaLix.Enums
{
    // Token: 0x0200000C RID: 12
    public enum DataType
    {
        // Token: 0x0400007A RID: 122
        Model = 1,
        // Token: 0x0400007B RID: 123
        Material,
        // Token: 0x0400007C RID: 124
        Light,
        // Token: 0x0400007D RID: 125
        Script,
        // Token: 0x0400007E RID: 126
        Texture,
		/// <summary>
		/// Numbering continues implicitly from Texture = 5, so SU is 6; append new kinds only after
		/// LightCase.
		/// </summary>
		SU,
		LightCase
    }
    /// <summary>
    /// No explicit values, so QqPaste is 0, DirectGet 1 and Render 2.
    /// </summary>
    public enum ImageSourceType
	{
		QqPaste,
		DirectGet,
		Render
	}
}
