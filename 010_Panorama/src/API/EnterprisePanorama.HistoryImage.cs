/*
 * Sends one multipart HTTP request describing a history image to the panorama information URL and
 * returns the parsed reply. The method sets a set of request headers from holder lookups and one
 * shared timestamp, then adds the workflow's index, date, page count and text fields as form
 * parts. The current and previous images are each sent as an id when they have one, or otherwise
 * streamed from their path with a progress callback. A successful status yields a deserialized
 * WebResult; any other status yields null.
 */
using PelneZa;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Panorama.API
{
    public partial class EnterprisePanorama : IPanorama
    {
        private sealed partial class HistoryImageWorkflow
        {
            internal async Task<WebResult> PostHistoryImageAsync()
            {
                // Stays null unless the response status is successful, so callers must handle a
                // null result.
                WebResult result = null;
                // The client and request are disposed when the method finishes, after the response
                // has been read.
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.Timeout = AlphaHolder.mosr1Cyhw(30d, AlphaHolder.Second);
                    using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(ResourceHost.ResourceLookup.D5kEwOrq2Q(10318)), GetPanoramaInformationUrl()))
                    {
                        // Computed once so that the two headers built from it carry the same
                        // instant.
                        long timestamp = QuillHolder.mosr1Cyhw(SpurHolder.mosr1Cyhw(SpurHolder.D5ATYEK5Wr), QuillHolder.Second);
                        request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10330), FoxtrotHolder.mosr1Cyhw(FoxtrotHolder.First));
                        // The same nested Crest and Forge value is reused below with a different
                        // Kelp selector for another header.
                        int accountValue = EstuaryHolder.mosr1Cyhw(ForgeHolder.mosr1Cyhw(CrestHolder.mosr1Cyhw(CrestHolder.Instance), ForgeHolder.Instance), EstuaryHolder.Fourteenth);
                        request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10356), accountValue.ToString());
                        request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10380), FoxtrotHolder.mosr1Cyhw(FoxtrotHolder.Ej2TANP2Xu));
                        request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10394), FoxtrotHolder.mosr1Cyhw(FoxtrotHolder.Third));
                        request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10412), HeadlandHolder.mosr1Cyhw(timestamp, HeadlandHolder.Instance));
                        request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10428), KelpHolder.mosr1Cyhw(ForgeHolder.mosr1Cyhw(CrestHolder.mosr1Cyhw(CrestHolder.Instance), ForgeHolder.Instance), KelpHolder.Fifth));
                        request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10454), timestamp.ToString());
                        request.Headers.Add(ResourceHost.ResourceLookup.D5kEwOrq2Q(10486), ResourceHost.ResourceLookup.D5kEwOrq2Q(10514));

                        MultipartFormDataContent formData = new MultipartFormDataContent();
                        // StringContent throws on a null string, so StartDate, Title, Description,
                        // Category and Url must all be non-null here.
                        formData.Add(new StringContent(StartIndex.ToString()), ResourceHost.ResourceLookup.D5kEwOrq2Q(10800));
                        formData.Add(new StringContent(EndIndex.ToString()), ResourceHost.ResourceLookup.D5kEwOrq2Q(10818));
                        formData.Add(new StringContent(StartDate), ResourceHost.ResourceLookup.D5kEwOrq2Q(10584));
                        formData.Add(new StringContent(PageCount.ToString()), ResourceHost.ResourceLookup.D5kEwOrq2Q(10602));
                        formData.Add(new StringContent(Title), ResourceHost.ResourceLookup.D5kEwOrq2Q(10832));
                        formData.Add(new StringContent(Description), ResourceHost.ResourceLookup.D5kEwOrq2Q(10856));
                        formData.Add(new StringContent(Category), ResourceHost.ResourceLookup.D5kEwOrq2Q(10882));
                        formData.Add(new StringContent(Url), ResourceHost.ResourceLookup.D5kEwOrq2Q(10892));

                        // A null image adds no form part at all.
                        if (CurrentImage != null)
                        {
                            // A nonzero id is sent as text under the same part name that a file
                            // upload would use, so the server receives one or the other.
                            if (CurrentImage.id != 0)
                            {
                                int currentId = CurrentImage.id;
                                formData.Add(new StringContent(currentId.ToString()), ResourceHost.ResourceLookup.D5kEwOrq2Q(10908));
                            }
                            else if (!CanyonHolder.mosr1Cyhw(CurrentImage.url, CanyonHolder.First) || !CanyonHolder.mosr1Cyhw(CurrentImage.url, CanyonHolder.Second))
                            {
                                // Opening the path throws if the file is missing or unreadable,
                                // and the exception propagates out of the method.
                                FileStream currentStream = new FileStream(CurrentImage.url, FileMode.Open, FileAccess.Read);
                                // The stream length is passed up front so progress can be reported
                                // against the full size. The current image reports through
                                // OnUploadProgress.
                                ProgressHttpContent currentContent = new ProgressHttpContent(1, 1, currentStream, currentStream.Length, DelegateCache.Instance.OnUploadProgress);
                                formData.Add(currentContent, ResourceHost.ResourceLookup.D5kEwOrq2Q(10908), OnyxHolder.mosr1Cyhw(OnyxHolder.mosr1Cyhw(CurrentImage.url, OnyxHolder.Third), OnyxHolder.zXRToed5VW));
                            }
                        }

                        // Follows the same id-or-file rules as the current image, under its own
                        // part name.
                        if (PreviousImage != null)
                        {
                            if (PreviousImage.id != 0)
                            {
                                int previousId = PreviousImage.id;
                                formData.Add(new StringContent(previousId.ToString()), ResourceHost.ResourceLookup.D5kEwOrq2Q(10924));
                            }
                            else if (!CanyonHolder.mosr1Cyhw(PreviousImage.url, CanyonHolder.First) || !CanyonHolder.mosr1Cyhw(PreviousImage.url, CanyonHolder.Second))
                            {
                                FileStream previousStream = new FileStream(PreviousImage.url, FileMode.Open, FileAccess.Read);
                                // Uses OnProgressReported rather than the upload callback used for
                                // the current image.
                                ProgressHttpContent previousContent = new ProgressHttpContent(1, 1, previousStream, previousStream.Length, DelegateCache.Instance.OnProgressReported);
                                formData.Add(previousContent, ResourceHost.ResourceLookup.D5kEwOrq2Q(10924), OnyxHolder.mosr1Cyhw(OnyxHolder.mosr1Cyhw(PreviousImage.url, OnyxHolder.Third), OnyxHolder.zXRToed5VW));
                            }
                        }

                        request.Content = formData;
                        // Network failures and the client timeout surface as exceptions from this
                        // await, not as a null result.
                        HttpResponseMessage response = await httpClient.SendAsync(request);
                        if (response.IsSuccessStatusCode)
                        {
                            string responseText = await response.Content.ReadAsStringAsync();
                            // The response text is transformed with a looked-up string before JSON
                            // deserialization.
                            result = JsonHelper.JsonDeserialize<WebResult>(MarlHolder.mosr1Cyhw(responseText, ResourceHost.ResourceLookup.D5kEwOrq2Q(10764), MarlHolder.Second));
                        }
                    }
                }
                return result;
            }
        }
    }
}
