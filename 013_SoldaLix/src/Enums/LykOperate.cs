namespace SoldaLix.Enums
{
	// Token: 0x0200000B RID: 11
	public enum LykOperate
	{
		// Token: 0x04000072 RID: 114
		IsLogin = 1,
		// Token: 0x04000073 RID: 115
		GetClassifyList,
		// Token: 0x04000074 RID: 116
		GetResSaveDir,
		// Token: 0x04000075 RID: 117
		SaveInfoToDb,
		// Token: 0x04000076 RID: 118
		AddNewClassify,
		// Token: 0x04000077 RID: 119
		IsEnterprise,
		// Token: 0x04000078 RID: 120
		GetStyleList
	}
}
