using System.Web;
namespace SoldaLix.Enums
{
    // Token: 0x0200000E RID: 14
    public enum MaxVersion
    {
        // Token: 0x0400007F RID: 127
        Max2009 = 2009,
        // Token: 0x04000080 RID: 128
        Max2010,
        // Token: 0x04000081 RID: 129
        Max2011,
        // Token: 0x04000082 RID: 130
        Max2012,
        // Token: 0x04000083 RID: 131
        Max2013,
        // Token: 0x04000084 RID: 132
        Max2014,
        // Token: 0x04000085 RID: 133
        Max2015,
        // Token: 0x04000086 RID: 134
        Max2016,
        // Token: 0x04000087 RID: 135
        Max2017,
        // Token: 0x04000088 RID: 136
        Max2018,
        // Token: 0x04000089 RID: 137
        Max2019,
        // Token: 0x0400008A RID: 138
        Max2020,
        // Token: 0x0400008B RID: 139
        Max2021,
        // Token: 0x0400008C RID: 140
        Max2022,
        // Token: 0x0400008D RID: 141
        Max2023,
        // Token: 0x0400008E RID: 142
        Max2024,
        // Token: 0x0400008F RID: 143
        Max2025,
        // Token: 0x04000090 RID: 144
        Max2026
    }
}
