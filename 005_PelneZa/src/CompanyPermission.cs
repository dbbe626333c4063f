/*
 * Plain data holder for a company role's permissions: a root-role flag, Permissions nodes, and
 * class-id arrays for download and local access per resource kind. It also carries project types,
 * work_nas entries and two integer limits, all settable without checks.
 */
namespace PelneZa
{
    public class CompanyPermission
    {
        public int is_root_role { get; set; }

        public Permissions[] purview_node { get; set; }

        public int[] down_model_class { get; set; }

        public int[] down_caizhi_class { get; set; }

        public int[] down_tietu_class { get; set; }

        public int[] down_lighting_class { get; set; }

        public int[] down_su_class { get; set; }

        public int[] local_model_class { get; set; }

        public int[] local_caizhi_class { get; set; }

        public int[] local_tietu_class { get; set; }

        public int[] local_lighting_class { get; set; }

        public int[] local_su_class { get; set; }

        public int[] local_inspiration_class { get; set; }

        public int[] project_type { get; set; }

        public int[] work_nas { get; set; }

        public int lb_limit { get; set; }

        public int xd_limit { get; set; }

        public CompanyPermission()
        {
        }
    }
}
