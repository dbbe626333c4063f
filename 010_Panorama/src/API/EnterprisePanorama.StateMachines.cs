/*
 * Holds the hand-written async state machines that send EnterprisePanorama's web requests, each
 * posting one body through the shared GlobalObjects.HttpClient and handing back the decoded
 * WebResult through its builder. Every MoveNext follows the same cycle. From any state other than
 * 0 it builds the request and starts the post. If the post is still pending, it saves the awaiter,
 * sets state 0 and returns. On resume it restores the awaiter, reads the result and finishes with
 * state -2, sending any exception to the builder instead of throwing it.
 */
using PelneZa;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Panorama.API
{
    public partial class EnterprisePanorama : IPanorama
    {
        private partial struct DisplaySettingStateMachine : IAsyncStateMachine
        {
            /// <summary>
            /// The first entry builds a form-style dictionary from the ids and the three optional
            /// flags and posts it to IgnoreUrl. Re-entry with state 0 skips straight to reading the
            /// saved awaiter.
            /// </summary>
            void IAsyncStateMachine.MoveNext()
            {
                int num = state;
                WebResult result;
                try
                {
                    TaskAwaiter<WebResult> taskAwaiter;
                    // State 0 means the post is already in flight. Any other value, including a
                    // fresh start, builds and sends the request.
                    if (num != 0)
                    {
                        var dictionary = new Dictionary<string, object>();
                        // The ids are joined with commas, so ids {3, 7} are sent as "Els" = "3,7".
                        dictionary.Add("Els", string.Join(",", ids));
                        // A flag is sent only when it has a value, so a null flag leaves its
                        // setting out of the request. For example, publishofficial = true adds
                        // "PublishOfficial" = "1", and false adds "0".
                        if (publishofficial.HasValue)
                        {
                            dictionary.Add("PublishOfficial", publishofficial.Value ? "1" : "0");
                        }
                        if (publishprivate.HasValue)
                        {
                            dictionary.Add("PublishPrivate", publishprivate.Value ? "1" : "0");
                        }
                        if (displayphone.HasValue)
                        {
                            dictionary.Add("DisplayPhone", displayphone.Value ? "1" : "0");
                        }
                        // The third argument to PostAsync is true here and in every other post in
                        // this type.
                        taskAwaiter = GlobalObjects.HttpClient.PostAsync<WebResult>(EnterprisePanorama.IgnoreUrl(), (object)dictionary, true).GetAwaiter();
                        // A post that is already complete skips suspension and drops straight to
                        // GetResult, so MoveNext runs only once.
                        if (!taskAwaiter.IsCompleted)
                        {
                            state = (num = 0);
                            awaiter = taskAwaiter;
                            // The builder calls MoveNext again when the post finishes. The awaiter
                            // must be saved in the field before this call, because the local copy
                            // is lost on return.
                            builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        // The field is cleared once its value has been copied, so the finished
                        // awaiter is not kept alive. State -1 marks the machine as running again.
                        awaiter = default(TaskAwaiter<WebResult>);
                        state = (num = -1);
                    }
                    // GetResult rethrows any failure from the post, and the catch below then
                    // routes it into the task.
                    result = taskAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    // Setting state -2 before SetException means the machine never resumes after a
                    // fault.
                    state = -2;
                    builder.SetException(exception);
                    return;
                }
                // State -2 marks completion, and SetResult hands the WebResult to whoever awaits
                // the task.
                state = -2;
                builder.SetResult(result);
            }

            /// <summary>
            /// The builder stores the boxed copy of this struct here, so later resumes run on that
            /// copy.
            /// </summary>
            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// EnterpriseMembersStateMachine posts an EmptyRequest to MembersEndpointUrl and completes
        /// with a typed list of MemberData.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct EnterpriseMembersStateMachine : IAsyncStateMachine
        {
            /// <summary>
            /// 0 means suspended on the post, -1 means running, and -2 means finished.
            /// </summary>
            public int state;

            public AsyncTaskMethodBuilder<WebResult<List<MemberData>>> builder;

            /// <summary>
            /// This field holds the pending awaiter only between suspension and resume, and is
            /// reset to default after that.
            /// </summary>
            private TaskAwaiter<WebResult<List<MemberData>>> awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = state;
                WebResult<List<MemberData>> result;
                try
                {
                    TaskAwaiter<WebResult<List<MemberData>>> taskAwaiter;
                    if (num != 0)
                    {
                        // The body carries no data, so only the URL determines what the server
                        // returns.
                        taskAwaiter = GlobalObjects.HttpClient.PostAsync<WebResult<List<MemberData>>>(EnterprisePanorama.MembersEndpointUrl(), (object)new EmptyRequest(), true).GetAwaiter();
                        if (!taskAwaiter.IsCompleted)
                        {
                            state = (num = 0);
                            awaiter = taskAwaiter;
                            builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default(TaskAwaiter<WebResult<List<MemberData>>>);
                        state = (num = -1);
                    }
                    result = taskAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    state = -2;
                    builder.SetException(exception);
                    return;
                }
                state = -2;
                builder.SetResult(result);
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                builder.SetStateMachine(stateMachine);
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private struct FetchPanoramaStateMachine : IAsyncStateMachine
        {
            public int state;

            public AsyncTaskMethodBuilder<WebResult> builder;

            /// <summary>
            /// The id is wrapped as aa&lt;int&gt;(id) to form the body of the post.
            /// </summary>
            public int id;

            private TaskAwaiter<WebResult> awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = state;
                WebResult result;
                try
                {
                    TaskAwaiter<WebResult> taskAwaiter;
                    if (num != 0)
                    {
                        // This machine posts to DisplaySettingUrl with the wrapped id and returns
                        // the server's WebResult unchanged.
                        taskAwaiter = GlobalObjects.HttpClient.PostAsync<WebResult>(EnterprisePanorama.DisplaySettingUrl(), (object)new aa<int>(id), true).GetAwaiter();
                        if (!taskAwaiter.IsCompleted)
                        {
                            state = (num = 0);
                            awaiter = taskAwaiter;
                            builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default(TaskAwaiter<WebResult>);
                        state = (num = -1);
                    }
                    result = taskAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    state = -2;
                    builder.SetException(exception);
                    return;
                }
                state = -2;
                builder.SetResult(result);
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                builder.SetStateMachine(stateMachine);
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private struct GetLogoAndQrcodeHistoryStateMachine : IAsyncStateMachine
        {
            public int state;

            public AsyncTaskMethodBuilder<WebResult> builder;

            private TaskAwaiter<WebResult> awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = state;
                WebResult result;
                try
                {
                    TaskAwaiter<WebResult> taskAwaiter;
                    if (num != 0)
                    {
                        // This machine posts an EmptyRequest to SavePanoramaInformationUrl and
                        // passes the reply through as is.
                        taskAwaiter = GlobalObjects.HttpClient.PostAsync<WebResult>(EnterprisePanorama.SavePanoramaInformationUrl(), (object)new EmptyRequest(), true).GetAwaiter();
                        if (!taskAwaiter.IsCompleted)
                        {
                            state = (num = 0);
                            awaiter = taskAwaiter;
                            builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default(TaskAwaiter<WebResult>);
                        state = (num = -1);
                    }
                    result = taskAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    state = -2;
                    builder.SetException(exception);
                    return;
                }
                state = -2;
                builder.SetResult(result);
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                builder.SetStateMachine(stateMachine);
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private partial struct DetailPanoramaStateMachine : IAsyncStateMachine
        {
            /// <summary>
            /// This field uses the same state codes as the other machines: 0 when suspended, -1
            /// when running, and -2 when done.
            /// </summary>
            public int State;

            public AsyncTaskMethodBuilder<WebResult> Builder;

            /// <summary>
            /// The panorama id is supplied by the caller before the machine starts.
            /// </summary>
            public int id;

            /// <summary>
            /// The awaiter is kept here across a suspension so the resumed MoveNext can read its
            /// result.
            /// </summary>
            private TaskAwaiter<WebResult> awaiter;
        }
    }
}
