/*
 * Holds the data for one render log upload entry. TaskId is the key that the enqueue methods in
 * RenderData match on. One constructor sets only TaskId, and the other also sets the OSS path,
 * bucket, domain, main task id and farm path. Callers assign the file paths, status and the 3.x
 * properties themselves.
 */
namespace PelneZa.Business.Render
{
    /// <summary>
    /// 渲染云日志上传信息
    /// </summary>
    public class UploadRenderInfo
    {
        public string RenderFarmPath { get; set; }// 渲染农场安装目录
        /// <summary>
        /// All entries that share this value are moved to the upload queue together by a single
        /// enqueue call.
        /// </summary>
        public long TaskId { get; set; }//渲染上传日志云的网管任务Id
        public string OssPath { get; set; }//渲染上传日志云的绝对路径
        public string OssBucket { get; set; }//渲染上传日志云的bucket
        public string OssDomain { get; set; }//渲染上传日志云的46的图片域名
        public bool IsPerson { get; set; }//上传渲染云个人网盘
        public string LocalFilePath { get; set; }//本地文件路径
        public string ServerFilePath { get; set; }//文件上传到远程服务器后的路径

        public string AliyunServerFilePath { get; set; }//阿里云服务器上的文件路径
        public string AliyunServerJsonFilePath { get; set; }//阿里云服务器上的json文件路径

        public string LocalUploadFilePath { get; set; }//状态文档本地路径
        public string LocalUploadJsonFilePath { get; set; }//日志文档本地路径
        public string LocalRarPathName { get; set; }//本地压缩包
        /// <summary>
        /// The enqueue methods match on TaskId, not on this value.
        /// </summary>
        public long MainTaskId { get; set; }//带参数的任务编号
        public string SceneName { get; set; }//96 需上传的项目名

        public string RenderCamera { get; set; }//需要上传的相机名
        public int Status { get; set; }//0 待处理　 1烘焙中 2烘焙异常或终止  照片批次 3待渲染 4烘培完成 5待合成 6合成完成  动画批次 0待处理 1合成门户渲染中 2合成异常或终止 3待拼接  4  已拼接


        /// <summary>
        /// Every other property keeps its default value: null for strings, 0 for numbers, false for
        /// flags.
        /// </summary>
        public UploadRenderInfo(long taskId)
        {
            TaskId = taskId;
        }

        /// <summary>
        /// The local and server file paths, the scene and camera names, and Status are not set here
        /// and stay at their defaults.
        /// </summary>
        public UploadRenderInfo(long taskId, string ossPath, string ossBucket
            , string ossDomain, long mainTaskId, string renderFarmPath)
        {
            TaskId = taskId;
            OssPath = ossPath;
            OssBucket = ossBucket;
            OssDomain = ossDomain;
            MainTaskId = mainTaskId;
            RenderFarmPath = renderFarmPath;
        }
    

        #region 3x
        /// <summary>
        /// Neither constructor sets any property in this 3.x region.
        /// </summary>
        public long Id { get; set; }
        public string StoreType { get; set; }
        public string MeasureType { get; set; }
        public string LocalPath { get; set; }
        public string StorePath { get; set; }
        public long TotalSize { get; set; }
        public string pname { get; set; }
        public string Pcamera { get; set; }
        public string oss { get; set; }
        public string download_oss_host { get; set; }
        public bool IsTeamTask { get; set; }
        public bool IsSubTask { get; set; }
        public string storage_url { get; set; }
        public string output_file_name { get; set; }
        public bool ColdRender { get; set; }
        public string SpecifiedPort { get; set; }
        public string region { get; set; }
        public int RenderPlatform { get; set; }
        #endregion
    }
}
