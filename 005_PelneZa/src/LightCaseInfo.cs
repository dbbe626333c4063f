/*
 * Derives a set of paths for one resource directory and fills a LightCaseInfo with them in one
 * static factory call. Each path joins the directory with a fixed file or folder name through
 * IOUtil.PathCombine. Only the content display path also depends on the caller's list of selected
 * sub-paths.
 */
using System.Collections.Generic;
using System.Linq;

namespace PelneZa
{
    public class LightCaseInfo
    {
        /// <summary>
        /// 顶层目录 根据不同的采集者拥有不同的资料范围 分为私有库和公共库 草稿 发布 历史版本 存储类和展示类
        /// </summary>
        public string ResTopDir { set; get; }
        
        /// <summary>
        /// 资料库类型 目前仅室内设计有多种类型 其他行业都是标准单一类型 数字孪生等类型 可作为扩展
        /// </summary>
        public bool IsVr { get; }
        
        /// <summary>
        /// 大图
        /// </summary>
        public string MaxPath { get; set; }
        
        /// <summary>
        /// 内容索引与配置文件
        /// </summary>
        public string RpsPath { get; set; }
        
        /// <summary>
        /// 资料库全局配置中心
        /// </summary>
        public string VccGlobalPath { get; set; }
        
        /// <summary>
        /// 自定义配置/本地配置
        /// </summary>
        public string ConfPath { get; set; }

        /// <summary>
        /// 图集
        /// </summary>
        public string VcccrvPath { get; set; }

        /// <summary>
        /// 素材（全景底图、PPT文档等的客户端使用的展示视频）
        /// </summary>
        public string VccexpPath { get; set; }

        /// <summary>
        /// 内容展示
        /// </summary>
        public string VcclutPath { get; set; }

        /// <summary>
        /// 素材编辑器工作目录（全景底图、PPT文档等的素材编辑器使用的工作目录）
        /// </summary>
        public string VccWbPath { get; set; }

        /// <summary>
        /// resPath is stored unchanged as ResTopDir and is the base of every other path. selPaths
        /// must not be null, since Select runs on it at once. Each entry gets index.htm appended,
        /// and the results are passed as extra segments after "vcclut" in the same PathCombine
        /// call; for selPaths {"p1", "p2"} that call receives resPath, "vcclut", and the
        /// combinations of "p1" and "p2" with index.htm.
        /// </summary>
        public static LightCaseInfo GetLightSamplateFiles(string resPath, List<string> selPaths)
        {
            // The names max.jpg, rps.jpg, vccglb.json, conf.json, vcccrv.jpg, vccexp.mp4 and vccwb
            // are constants, so these paths depend on resPath alone.
            LightCaseInfo lcInfo = new LightCaseInfo
            {
                ResTopDir = resPath,
                MaxPath = IOUtil.PathCombine(resPath, "max.jpg"),
                RpsPath = IOUtil.PathCombine(resPath, "rps.jpg"),
                VccGlobalPath = IOUtil.PathCombine(resPath, "vccglb.json"),
                ConfPath = IOUtil.PathCombine(resPath, "conf.json"),
                VcccrvPath = IOUtil.PathCombine(resPath, "vcccrv.jpg"),
                VccexpPath = IOUtil.PathCombine(resPath, "vccexp.mp4"),
                VcclutPath = IOUtil.PathCombine(resPath, "vcclut",
                    selPaths.Select(p => IOUtil.PathCombine(p, "index.htm")).ToArray()),
                VccWbPath = IOUtil.PathCombine(resPath, "vccwb")
            };

            return lcInfo;
        }
    }
}
