namespace SoldaLix.Utils
{
	// Token: 0x0200001B RID: 27
	public struct RECT
	{
		// Token: 0x04000162 RID: 354
		public int Left;

		// Token: 0x04000163 RID: 355
		public int Top;

		// Token: 0x04000164 RID: 356
		public int Right;

		// Token: 0x04000165 RID: 357
		public int Bottom;
	}
}
