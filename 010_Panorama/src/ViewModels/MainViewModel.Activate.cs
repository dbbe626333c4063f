/*
 * Fills the panorama type and, in enterprise mode, member filter lists from the API when the
 * screen activates, each starting with an Id 0 "none" entry. A null response from either call
 * shows a message, clears Indeterminate and returns before isLoaded is set true and before the
 * list is reloaded.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using Panorama.API;
using Panorama.Models;
using Panorama.Properties;

namespace Panorama.ViewModels
{
    public partial class MainViewModel : Screen, IApp, IHandle<CompositeViewModel>
    {
        /// <summary>
        /// Fills the categories (and, in enterprise mode, the members), then starts loading page 1
        /// of the list; the returned task ends when the filters are filled.
        /// </summary>
        protected override async Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            isLoaded = false;
            var types = await Implements.GetAPI().PanoramaClass();
            if (types == null)
            {
                MessageBox.Show(Application.Current.MainWindow, "Unable to load panorama types.");
                Indeterminate = false;
                return;
            }

            // Any status other than 1 leaves the previous types untouched and continues.
            if (types.status == 1)
            {
                PanoramaTypeCollections.Clear();
                PanoramaTypeCollections.Add(new PanoramaType {Id = 0, Name = Resources.None});
                TypeSelected = PanoramaTypeCollections.First();
                CoreUtil.AddRange(PanoramaTypeCollections, types.data);
            }

            if (GlobalInfo.IsEnterprise)
            {
                // The cast throws InvalidCastException unless the API object is an
                // EnterprisePanorama.
                var members = await ((EnterprisePanorama)Implements.GetAPI()).EnterpriseMembers();
                if (members == null)
                {
                    MessageBox.Show(Application.Current.MainWindow, "Unable to load members.");
                    Indeterminate = false;
                    return;
                }

                if (members.status == 1)
                {
                    MemberCollections.Clear();
                    MemberCollections.Add(new MemberData {Id = 0, Name = Resources.None});

                    // SingleOrDefault throws if two members share the signed-in user's Jid; no
                    // match falls back to the "none" entry.
                    var signedInMember = members.data.SingleOrDefault(c => c.Jid == GlobalInfo.UserInfo.UserId);
                    MemberSelected = signedInMember ?? MemberCollections.First();

                    // The selected member object is the same instance added here, so selection
                    // matches a list item.
                    CoreUtil.AddRange(MemberCollections, members.data);
                }
            }

            Indeterminate = false;
            isLoaded = true;

            ResetSelection();
            LoadedData(false);
        }
    }
}
