/*
 * Wraps a native liteav.ITRTCCloud, turning the raw pointers and native enums it reports into .NET
 * values for managed listeners. Most event handlers follow one path: take a copy of the listener
 * list under m_cb_locker through copyTRTCCallbackList, convert each UTF-8 sbyte* with
 * Module1.PtrToStringUTF8 and each native enum or struct into its managed counterpart, then call
 * every non-null listener in list order. Frame handlers go to one render, audio or log callback
 * instead, and reuse cached frame objects in m_video_frame_cache and m_audio_frame_cache, which
 * room-exit and user-leave events prune. A shared instance is created lazily under slocker,
 * sub-instances come from createSubCloud, and Dispose empties the listener list and caches so
 * later list-based events are dropped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ManageLiteAV
{
    /// <summary>
    /// TRTC SDK 主类
    /// </summary>
    public partial class ITRTCCloud : IDisposable
    {
        /// <summary>
        /// Lazily created shared instance returned by getTRTCShareInstance;
        /// destroyTRTCShareInstance sets it back to null, so the next get builds a fresh object
        /// rather than reviving the disposed one.
        /// </summary>
        private static ITRTCCloud sInstance = null;
        /// <summary>
        /// Lock object that serializes creation in getTRTCShareInstance with teardown in
        /// destroyTRTCShareInstance; it is never reassigned, so both methods always lock the same
        /// object.
        /// </summary>
        private static Object slocker = new Object();

        /// <summary>
        /// Returns the shared instance, constructing it on first use with the parameterless
        /// constructor.
        /// </summary>
        public static ITRTCCloud getTRTCShareInstance()
        {
            // This first check runs without the lock, so calls made after the instance exists
            // return without taking slocker.
            if (sInstance == null)
            {
                lock (slocker)
                {
                    // The second check, inside the lock, means that when two threads both saw null
                    // outside, only the first to enter constructs; the second finds the field
                    // already set and returns the same object.
                    if (sInstance == null)
                    {
                        sInstance = new ITRTCCloud();
                    }
                }
            }
            return sInstance;
        }

        /// <summary>
        /// Disposes and forgets the shared instance. A call made before any get, or a second call
        /// in a row, stops at the null check and does nothing.
        /// </summary>
        public static void destroyTRTCShareInstance()
        {
            lock (slocker)
            {
                if (sInstance == null) return;
                // Dispose runs while slocker is still held and before the field is cleared, so
                // construction inside getTRTCShareInstance cannot interleave with this teardown.
                sInstance.Dispose();
                sInstance = null;
            }
        }

        /// <summary>
        /// Every call returns a new, separate instance built through the constructor overload that
        /// takes a bool. This object keeps no reference to it, so the caller holds the only one and
        /// releases it with destroySubCloud.
        /// </summary>
        public ITRTCCloud createSubCloud()
        {
            return new ITRTCCloud(true);
        }

        public void destroySubCloud(ITRTCCloud subCloud)
        {
            // Only an instance whose is_sub_cloud flag is set gets disposed; passing null, or an
            // instance with the flag cleared, does nothing. The caller's reference stays valid but
            // points at a disposed object.
            if (null != subCloud && subCloud.is_sub_cloud)
            {
                subCloud.Dispose();
            }
        }

        /// <summary>
        /// Returns the stored device manager reference as it is; nothing is created here, and the
        /// result is null if the field was never set.
        /// </summary>
        public ITXDeviceManager getDeviceManager()
        {
            return m_deviceManager;
        }

        /// <summary>
        /// Returns the stored audio effect manager reference as it is; like getDeviceManager, it
        /// builds nothing on demand.
        /// </summary>
        public ITXAudioEffectManager getAudioEffectManager()
        {
            return m_audioEffectManager;
        }

        [Obsolete("use selectScreenCaptureTarget(TRTCScreenCaptureSourceInfo,RECT,TRTCScreenCaptureProperty) instead")]
        public void selectScreenCaptureTarget(ref TRTCScreenCaptureSourceInfo source, ref RECT captureRect, [MarshalAs(UnmanagedType.U1)] bool captureMouse, [MarshalAs(UnmanagedType.U1)] bool highlightWindow)
        {
        }

        //callback ----------------------------------------------------------------------------------------------
        private unsafe void onError(global::TXLiteAVError errCode, sbyte* errMsg, void* arg)
        {
            // A null snapshot means no listeners are registered or the list was already released;
            // in either case the event is dropped.
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // arg is passed through only as an address wrapped in an IntPtr; nothing
                        // here reads the memory it points to.
                        var obj = new IntPtr(arg);
                        // The cast maps the global native enum onto the ManageLiteAV enum of the
                        // same name by numeric value, so both enums must keep matching values.
                        // errMsg is converted again for each listener.
                        ltemp[i].onError((TXLiteAVError)errCode, Module1.PtrToStringUTF8(errMsg),obj);
                    }
                }
            }
        }

        private unsafe void onWarning(global::TXLiteAVWarning warningCode, sbyte* warningMsg, void* arg)
        {
            // Same dispatch as onError, with the warning code mapped by numeric value and arg
            // forwarded as an untouched IntPtr.
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        var obj = new IntPtr(arg);
                        ltemp[i].onWarning((TXLiteAVWarning)warningCode, Module1.PtrToStringUTF8(warningMsg), obj);
                    }
                }
            }
        }

        /// <summary>
        /// The enter-room reason is forwarded unchanged as an int; this wrapper gives it no
        /// meaning.
        /// </summary>
        private void onEnterRoom(int reason)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onEnterRoom(reason);
                    }
                }
            }
        }

        private void onExitRoom(int reason)
        {
            // Both frame caches are emptied before listeners hear of the exit, so frames arriving
            // later rebuild their entries from scratch. The null checks cover the state after
            // ReleaseResources has set the fields to null.
            if (null != m_video_frame_cache)
            {
                lock (m_video_frame_cache)
                {
                    m_video_frame_cache.Clear();
                }
            }
            if (null != m_audio_frame_cache)
            {
                lock (m_audio_frame_cache)
                {
                    m_audio_frame_cache.Clear();
                }
            }
            // Listeners are notified only after both caches are cleared, so a listener reacting to
            // the exit already sees empty caches.
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onExitRoom(reason);
                    }
                }
            }
        }

        /// <summary>
        /// The role-switch result is forwarded as a mapped error code plus its converted message.
        /// </summary>
        private unsafe void onSwitchRole(global::TXLiteAVError errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onSwitchRole((TXLiteAVError)errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        /// <summary>
        /// Both userId and errMsg are converted once per listener, and the error code is mapped by
        /// numeric value.
        /// </summary>
        private unsafe void onConnectOtherRoom(sbyte* userId, global::TXLiteAVError errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onConnectOtherRoom(Module1.PtrToStringUTF8(userId), (TXLiteAVError)errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        /// <summary>
        /// Disconnect result forwarded the same way as the connect result, without a user id.
        /// </summary>
        private unsafe void onDisconnectOtherRoom(global::TXLiteAVError errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onDisconnectOtherRoom((TXLiteAVError)errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        /// <summary>
        /// Room-switch result forwarded as a mapped error code and converted message.
        /// </summary>
        private unsafe void onSwitchRoom(global::TXLiteAVError errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onSwitchRoom((TXLiteAVError)errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        /// <summary>
        /// Only the converted user id is forwarded; no cache entry is created here.
        /// </summary>
        private unsafe void onUserEnter(sbyte* userId)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onUserEnter(Module1.PtrToStringUTF8(userId));
                    }
                }
            }
        }

        /// <summary>
        /// The exit reason is forwarded as a raw int next to the converted user id; no cache is
        /// touched, unlike onRemoteUserLeaveRoom.
        /// </summary>
        private unsafe void onUserExit(sbyte* userId, int reason)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onUserExit(Module1.PtrToStringUTF8(userId), reason);
                    }
                }
            }
        }

        /// <summary>
        /// No frame cache entry is created on entry; entries appear only when the first frame for
        /// the user arrives.
        /// </summary>
        private unsafe void onRemoteUserEnterRoom(sbyte* userId)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onRemoteUserEnterRoom(Module1.PtrToStringUTF8(userId));
                    }
                }
            }
        }

        private unsafe void onRemoteUserLeaveRoom(sbyte* userId, int reason)
        {
            // Converted once up front because it builds the cache keys below; the dispatch loop
            // converts userId again for each listener.
            var sUserId = Module1.PtrToStringUTF8(userId);
            if (null != m_video_frame_cache)
            {
                lock (m_video_frame_cache)
                {
                    // Video cache keys are the user id followed by the stream type's enum name,
                    // matching the key built in onRenderVideoFrame. For user "alice" these two
                    // calls remove "aliceTRTCVideoStreamTypeBig" and
                    // "aliceTRTCVideoStreamTypeSub"; keys for any other stream type value stay.
                    // Removing a missing key just returns false.
                    m_video_frame_cache.Remove(sUserId + TRTCVideoStreamType.TRTCVideoStreamTypeBig);
                    m_video_frame_cache.Remove(sUserId + TRTCVideoStreamType.TRTCVideoStreamTypeSub);
                }
            }

            if (null != m_audio_frame_cache)
            {
                lock (m_audio_frame_cache)
                {
                    // Remote audio entries are keyed by the bare user id, as written in
                    // onPlayAudioFrame.
                    m_audio_frame_cache.Remove(sUserId);
                }
            }

            // Listeners hear of the departure only after the user's cached frames are gone.
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onRemoteUserLeaveRoom(Module1.PtrToStringUTF8(userId), reason);
                    }
                }
            }
        }

        /// <summary>
        /// The bool is marshaled as a single byte (U1) and forwarded with the converted user id.
        /// </summary>
        private unsafe void onUserVideoAvailable(sbyte* userId, [MarshalAs(UnmanagedType.U1)] bool available)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onUserVideoAvailable(Module1.PtrToStringUTF8(userId), available);
                    }
                }
            }
        }

        /// <summary>
        /// Same shape as onUserVideoAvailable, for the user's sub stream.
        /// </summary>
        private unsafe void onUserSubStreamAvailable(sbyte* userId, [MarshalAs(UnmanagedType.U1)] bool available)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onUserSubStreamAvailable(Module1.PtrToStringUTF8(userId), available);
                    }
                }
            }
        }

        /// <summary>
        /// Same shape as onUserVideoAvailable, for the user's audio.
        /// </summary>
        private unsafe void onUserAudioAvailable(sbyte* userId, [MarshalAs(UnmanagedType.U1)] bool available)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onUserAudioAvailable(Module1.PtrToStringUTF8(userId), available);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one managed volume array from the native one and hands that same array to every
        /// listener.
        /// </summary>
        private unsafe void onUserVoiceVolume(liteav.TRTCVolumeInfo* userVolumes, UInt32 userVolumesCount, UInt32 totalVolume)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                TRTCVolumeInfo info;
                TRTCVolumeInfo[] volume;
                // With a count of zero the native pointer is never read, and listeners get an
                // empty array rather than null.
                if (userVolumesCount == 0)
                {
                    volume = new TRTCVolumeInfo[0];
                }
                else
                {
                    volume = new TRTCVolumeInfo[userVolumesCount];
                    // Copies entries in native order, converting each userId. With a count of 2,
                    // volume[0] and volume[1] mirror userVolumes[0] and userVolumes[1]. The array
                    // is shared, so a listener that changes it affects the listeners called after
                    // it.
                    for (UInt32 i = 0; i < userVolumesCount; ++i)
                    {
                        info = new TRTCVolumeInfo();
                        info.userId = Module1.PtrToStringUTF8(userVolumes[i].userId);
                        info.volume = userVolumes[i].volume;
                        volume[i] = info;
                    }
                }
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // The count passed along always equals volume.Length, because the array is
                        // sized from it.
                        ltemp[i].onUserVoiceVolume(volume, userVolumesCount, totalVolume);
                    }
                }
            }
        }

        /// <summary>
        /// Deep-copies the native statistics, including both per-stream arrays, into one managed
        /// TRTCStatistics that all listeners share.
        /// </summary>
        private unsafe void onStatistics(liteav.TRTCStatistics* statis)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                TRTCStatistics statistics = new TRTCStatistics();
                statistics.upLoss = statis->upLoss;
                statistics.downLoss = statis->downLoss;
                statistics.appCpu = statis->appCpu;
                statistics.systemCpu = statis->systemCpu;
                statistics.rtt = statis->rtt;
                statistics.receivedBytes = statis->receivedBytes;
                statistics.sentBytes = statis->sentBytes;
                statistics.localStatisticsArraySize = statis->localStatisticsArraySize;
                // The size is read into a local only to size the array; the copy loop below reads
                // statis->localStatisticsArraySize again as its bound.
                UInt32 localStatisticsArraySize = statis->localStatisticsArraySize;
                {
                    TRTCLocalStatistics[] array;
                    if (localStatisticsArraySize == 0)
                    {
                        // Zero local entries gives an empty array and leaves the native array
                        // pointer unread.
                        array = new TRTCLocalStatistics[0];
                    }
                    else
                    {
                        array = new TRTCLocalStatistics[localStatisticsArraySize];
                        // The loop reads element 0 and then moves the pointer forward one struct
                        // per pass. With a size of 3, the reads land on native elements 0, 1 and 2
                        // in turn.
                        var localStatisticsArray = statis->localStatisticsArray;
                        for (UInt32 i = 0; i < statis->localStatisticsArraySize; ++i)
                        {
                            var item = new TRTCLocalStatistics();
                            item.audioBitrate = localStatisticsArray[0].audioBitrate;
                            item.audioSampleRate = localStatisticsArray[0].audioSampleRate;
                            item.frameRate = localStatisticsArray[0].frameRate;
                            item.height = localStatisticsArray[0].height;
                            // The native stream type is mapped onto TRTCVideoStreamType by numeric
                            // value.
                            item.streamType = (TRTCVideoStreamType)localStatisticsArray[0].streamType;
                            item.videoBitrate = localStatisticsArray[0].videoBitrate;
                            item.width = localStatisticsArray[0].width;
                            array[i] = item;

                            // Moving the pointer by one element is what makes [0] read the next
                            // entry on the next pass.
                            localStatisticsArray += 1;
                        }
                    }
                    // Assigned even when empty, so listeners never see a null
                    // localStatisticsArray.
                    statistics.localStatisticsArray = array;
                }
                statistics.remoteStatisticsArraySize = statis->remoteStatisticsArraySize;
                UInt32 remoteStatisticsArraySize = statis->remoteStatisticsArraySize;
                {
                    TRTCRemoteStatistics[] array;
                    if (remoteStatisticsArraySize == 0)
                    {
                        array = new TRTCRemoteStatistics[0];
                    }
                    else
                    {
                        array = new TRTCRemoteStatistics[remoteStatisticsArraySize];
                        // The remote array is walked the same way: read [0], then move the
                        // pointer, with userId converted for each entry.
                        var remoteStatisticsArray = statis->remoteStatisticsArray;
                        {
                            UInt32 i = 0;
                            while (i < statis->remoteStatisticsArraySize)
                            {
                                TRTCRemoteStatistics item = new TRTCRemoteStatistics();
                                item.userId = Module1.PtrToStringUTF8(remoteStatisticsArray[0].userId);
                                item.finalLoss = remoteStatisticsArray[0].finalLoss;
                                item.audioBitrate = remoteStatisticsArray[0].audioBitrate;
                                item.audioSampleRate = remoteStatisticsArray[0].audioSampleRate;
                                item.frameRate = remoteStatisticsArray[0].frameRate;
                                item.height = remoteStatisticsArray[0].height;
                                item.streamType = (TRTCVideoStreamType)remoteStatisticsArray[0].streamType;
                                item.videoBitrate = remoteStatisticsArray[0].videoBitrate;
                                item.width = remoteStatisticsArray[0].width;
                                array[i] = item;

                                // The index and the pointer advance together at the end of each
                                // pass, so array[i] always receives the entry the pointer was on.
                                ++i;
                                remoteStatisticsArray += 1;
                            }
                        }
                    }
                    // Like the local array, this is never null, only possibly empty.
                    statistics.remoteStatisticsArray = array;
                }

                // The same statistics object goes to every listener, so a change one listener
                // makes is seen by the listeners after it.
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onStatistics(statistics);
                    }
                }
            }
        }

        /// <summary>
        /// Width and height are forwarded as the native code reports them, and the stream type is
        /// mapped by numeric value.
        /// </summary>
        private unsafe void onFirstVideoFrame(sbyte* userId, liteav.TRTCVideoStreamType streamType, int width, int height)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();
            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onFirstVideoFrame(Module1.PtrToStringUTF8(userId), (TRTCVideoStreamType)streamType, width, height);
                    }
                }
            }
        }

        private unsafe void onFirstAudioFrame(sbyte* userId)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();
            // The loop is the body of this if even without braces, so a null snapshot skips
            // dispatch.
            if (ltemp != null)
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onFirstAudioFrame(Module1.PtrToStringUTF8(userId));
                    }
                }
        }

        /// <summary>
        /// Only the mapped stream type is forwarded; there is no user id because the frame is
        /// local.
        /// </summary>
        private void onSendFirstLocalVideoFrame(liteav.TRTCVideoStreamType streamType)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onSendFirstLocalVideoFrame((TRTCVideoStreamType)streamType);
                    }
                }
            }
        }

        /// <summary>
        /// A notification with no arguments, forwarded to each listener.
        /// </summary>
        private void onSendFirstLocalAudioFrame()
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onSendFirstLocalAudioFrame();
                    }
                }
            }
        }

        /// <summary>
        /// The error code is mapped by numeric value onto the ManageLiteAV enum.
        /// </summary>
        private void onPlayBGMBegin(global::TXLiteAVError errCode)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onPlayBGMBegin((TXLiteAVError)errCode);
                    }
                }
            }
        }

        /// <summary>
        /// Both progress values are forwarded unchanged as unsigned integers.
        /// </summary>
        private void onPlayBGMProgress(UInt32 progressMS, UInt32 durationMS)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onPlayBGMProgress(progressMS, durationMS);
                    }
                }
            }
        }

        /// <summary>
        /// The completion code is mapped the same way as in onPlayBGMBegin.
        /// </summary>
        private void onPlayBGMComplete(global::TXLiteAVError errCode)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onPlayBGMComplete((TXLiteAVError)errCode);
                    }
                }
            }
        }

        /// <summary>
        /// One of three argument-free connection notifications, each forwarded in the order the
        /// native side raises it.
        /// </summary>
        private void onConnectionLost()
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onConnectionLost();
                    }
                }
            }
        }

        /// <summary>
        /// Forwarded with no arguments, like onConnectionLost.
        /// </summary>
        private void onTryToReconnect()
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onTryToReconnect();
                    }
                }
            }
        }

        /// <summary>
        /// Forwarded with no arguments, like onConnectionLost.
        /// </summary>
        private void onConnectionRecovery()
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onConnectionRecovery();
                    }
                }
            }
        }

        private unsafe void onSpeedTest(liteav.TRTCSpeedTestResult* currentResult, UInt32 finishedCount, UInt32 totalCount)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            // ltemp is tested first, so the m_callbacks.Count read is skipped whenever the
            // snapshot is already null.
            if (ltemp != null && m_callbacks.Count != 0)
            {
                // One result object is built and shared by all listeners, with the finished and
                // total counts passed alongside unchanged.
                TRTCSpeedTestResult result = new TRTCSpeedTestResult();
                result.downLostRate = currentResult->downLostRate;
                result.ip = Module1.PtrToStringUTF8(currentResult->ip);
                // Native quality is mapped onto TRTCQuality by numeric value.
                result.quality = (TRTCQuality)currentResult->quality;
                result.rtt = currentResult->rtt;
                result.upLostRate = currentResult->upLostRate;
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onSpeedTest(result, finishedCount, totalCount);
                    }
                }
            }
        }

        /// <summary>
        /// A notification with no arguments, forwarded to each listener.
        /// </summary>
        private void onCameraDidReady()
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onCameraDidReady();
                    }
                }
            }
        }

        /// <summary>
        /// A notification with no arguments, forwarded to each listener.
        /// </summary>
        private void onMicDidReady()
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onMicDidReady();
                    }
                }
            }
        }

        private unsafe void onDeviceChange(sbyte* deviceId, liteav.TXMediaDeviceType type, liteav.TXMediaDeviceState state)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // The native TXMediaDeviceType and TXMediaDeviceState are cast to the
                        // differently named TRTCDeviceType and TRTCDeviceState by numeric value,
                        // so each pair must keep matching values.
                        ltemp[i].onDeviceChange(Module1.PtrToStringUTF8(deviceId), (TRTCDeviceType)type, (TRTCDeviceState)state);
                    }
                }
            }
        }

        /// <summary>
        /// The volume is forwarded as the raw unsigned value.
        /// </summary>
        private void onTestMicVolume(UInt32 volume)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onTestMicVolume(volume);
                    }
                }
            }
        }

        /// <summary>
        /// The volume is forwarded as the raw unsigned value, as in onTestMicVolume.
        /// </summary>
        private void onTestSpeakerVolume(UInt32 volume)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onTestSpeakerVolume(volume);
                    }
                }
            }
        }

        /// <summary>
        /// The muted flag arrives as a one-byte bool and is forwarded with the volume.
        /// </summary>
        private void onAudioDeviceCaptureVolumeChanged(UInt32 volume, [MarshalAs(UnmanagedType.U1)] bool muted)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onAudioDeviceCaptureVolumeChanged(volume, muted);
                    }
                }
            }
        }

        /// <summary>
        /// Same as onAudioDeviceCaptureVolumeChanged, for the playout device.
        /// </summary>
        private void onAudioDevicePlayoutVolumeChanged(UInt32 volume, [MarshalAs(UnmanagedType.U1)] bool muted)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onAudioDevicePlayoutVolumeChanged(volume, muted);
                    }
                }
            }
        }

        private unsafe void onRecvCustomCmdMsg(sbyte* userId, Int32 cmdId, UInt32 seq, byte* msg, UInt32 msgSize)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                // The payload is copied into a managed array before dispatch, so listeners get
                // data that does not depend on the native buffer. A msgSize of 0 gives an empty
                // array, and msg is never read.
                byte[] msgByteArray = (msgSize > 0 ? new byte[msgSize] : new byte[0]);
                // The int index is compared with the UInt32 size after both are widened to long,
                // so no sign problem arises. For msgSize 5, bytes msg[0] through msg[4] are
                // copied.
                for (var idx = 0; idx < msgSize; idx++)
                {
                    msgByteArray[idx] = msg[idx];
                }
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // The same array instance goes to every listener, together with msgSize,
                        // which equals its length.
                        ltemp[i].onRecvCustomCmdMsg(Module1.PtrToStringUTF8(userId), cmdId, seq, msgByteArray, msgSize);
                    }
                }
            }
        }

        private unsafe void onMissCustomCmdMsg(sbyte* userId, Int32 cmdId, Int32 errCode, Int32 missed)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // All three integers are forwarded unchanged; only the user id is
                        // converted.
                        ltemp[i].onMissCustomCmdMsg(Module1.PtrToStringUTF8(userId), cmdId, errCode, missed);
                    }
                }
            }
        }

        private unsafe void onRecvSEIMsg(sbyte* userId, byte* message, UInt32 msgSize)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                // Copied byte by byte exactly as in onRecvCustomCmdMsg; a zero size gives an empty
                // array and leaves message unread.
                byte[] sei = (msgSize > 0 ? new byte[msgSize] : new byte[0]);
                for (var idx = 0; idx < msgSize; idx++)
                {
                    sei[idx] = message[idx];
                }
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // Every listener receives the same sei array.
                        ltemp[i].onRecvSEIMsg(Module1.PtrToStringUTF8(userId), sei, msgSize);
                    }
                }
            }
        }

        private unsafe void onStartPublishing(int errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // Unlike the error callbacks above, errCode here is a plain int and is not
                        // mapped onto an enum.
                        ltemp[i].onStartPublishing(errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        private unsafe void onStopPublishing(int errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // Same plain-int error code and converted message as onStartPublishing.
                        ltemp[i].onStopPublishing(errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        private unsafe void onStartPublishCDNStream(int errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // Same plain-int error code and converted message as onStartPublishing.
                        ltemp[i].onStartPublishCDNStream(errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        private unsafe void onStopPublishCDNStream(int errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // Same plain-int error code and converted message as onStartPublishing.
                        ltemp[i].onStopPublishCDNStream(errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        private unsafe void onSetMixTranscodingConfig(int errCode, sbyte* errMsg)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // The mix configuration result is forwarded as a plain int plus the
                        // converted message.
                        ltemp[i].onSetMixTranscodingConfig(errCode, Module1.PtrToStringUTF8(errMsg));
                    }
                }
            }
        }

        private void onAudioEffectFinished(int effectId, int code)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // Both ids are forwarded as ints without interpretation.
                        ltemp[i].onAudioEffectFinished(effectId, code);
                    }
                }
            }
        }

        private void onScreenCaptureCovered()
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // A notification with no arguments, forwarded to each listener.
                        ltemp[i].onScreenCaptureCovered();
                    }
                }
            }
        }

        private void onScreenCaptureStarted()
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // A notification with no arguments, forwarded to each listener.
                        ltemp[i].onScreenCaptureStarted();
                    }
                }
            }
        }

        private void onScreenCapturePaused(int reason)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // The reason is forwarded as a raw int, as in the resumed and stopped
                        // handlers.
                        ltemp[i].onScreenCapturePaused(reason);
                    }
                }
            }
        }

        private void onScreenCaptureResumed(int reason)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // The reason is forwarded as a raw int.
                        ltemp[i].onScreenCaptureResumed(reason);
                    }
                }
            }
        }

        private void onScreenCaptureStoped(int reason)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // The reason is forwarded as a raw int.
                        ltemp[i].onScreenCaptureStoped(reason);
                    }
                }
            }
        }

        private unsafe void onSnapshotComplete(sbyte* userId, liteav.TRTCVideoStreamType type, sbyte* data, UInt32 length, UInt32 width, UInt32 height, liteav.TRTCVideoPixelFormat format)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                // The user id is converted once and reused for every listener.
                string sUserId = Module1.PtrToStringUTF8(userId);
                var sData = new byte[length];
                IntPtr ptr = new IntPtr(data);
                // Exactly length bytes are copied into a managed array, with length cast to int
                // for Marshal.Copy; that array, shared by all listeners, is the only copy of the
                // image they receive.
                Marshal.Copy(ptr, sData, 0, (int)length);

                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        // Stream type and pixel format are mapped by numeric value; width and
                        // height pass through unchanged.
                        ltemp[i].onSnapshotComplete(sUserId, (TRTCVideoStreamType)type, sData, length, width, height, (TRTCVideoPixelFormat)format);
                    }
                }
            }
        }

        private unsafe void onRemoteVideoStatusUpdated(sbyte* userId, liteav.TRTCVideoStreamType streamType, liteav.TRTCAVStatusType status, liteav.TRTCAVStatusChangeReason reason, void* extrainfo)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                // Converted once, outside the loop, and shared by all listeners.
                string sUserId = Module1.PtrToStringUTF8(userId);
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (null != ltemp[i])
                    {
                        // extrainfo is passed on only as an address; its contents are not read
                        // here.
                        var obj = new IntPtr(extrainfo);
                        // Stream type, status and reason are each mapped onto the ManageLiteAV
                        // enum of the same role by numeric value.
                        ltemp[i].onRemoteVideoStatusUpdated(sUserId, (TRTCVideoStreamType)streamType, (TRTCAVStatusType)status, (TRTCAVStatusChangeReason)reason, obj);
                    }
                }
            }
        }

        private unsafe void onLocalRecordBegin(int errCode, sbyte* storagePath)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                // The path is converted once per event and shared by all listeners.
                string sStoragePath = Module1.PtrToStringUTF8(storagePath);
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onLocalRecordBegin(errCode, sStoragePath);
                    }
                }
            }
        }

        private unsafe void onLocalRecording(int duration, sbyte* storagePath)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                // The path is converted once per event; duration is passed through unchanged.
                string sStoragePath = Module1.PtrToStringUTF8(storagePath);
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onLocalRecording(duration, sStoragePath);
                    }
                }
            }
        }

        private unsafe void onLocalRecordComplete(int errCode, sbyte* storagePath)
        {
            List<ITRTCCloudCallback> ltemp = copyTRTCCallbackList();

            if (ltemp != null)
            {
                // Same single conversion of the path as in onLocalRecordBegin.
                string sStoragePath = Module1.PtrToStringUTF8(storagePath);
                for (var i = 0; i < ltemp.Count; i++)
                {
                    if (ltemp[i] != null)
                    {
                        ltemp[i].onLocalRecordComplete(errCode, sStoragePath);
                    }
                }
            }
        }

        //frame_callback-----------------------------------------------------------------------------------------------------------------------
        private unsafe void onRenderVideoFrame(sbyte* userId, liteav.TRTCVideoStreamType streamType, liteav.TRTCVideoFrame* frame)
        {
            // Delivers a frame only to the render callback registered for this user id. The lookup
            // ignores stream type, so one callback receives every stream of that user. With no
            // entry, or a null entry, the frame is dropped.
            TRTCVideoFrame video_frame = null;
            ITRTCVideoRenderCallback videoFrameCallback = null;
            bool found;
            // The render-callback map is locked on itself, and only for the lookup; the callback
            // runs outside this lock.
            lock (m_videoRenderCallbacks)
            {
                found = m_videoRenderCallbacks.TryGetValue(Module1.PtrToStringUTF8(userId), out videoFrameCallback);
            }

            if (found && null != videoFrameCallback)
            {
                // For user "alice" and the big stream this key is "aliceTRTCVideoStreamTypeBig",
                // the same form onRemoteUserLeaveRoom removes.
                string key = Module1.PtrToStringUTF8(userId) + (TRTCVideoStreamType)streamType;
                var videoFrameCache = m_video_frame_cache;
                if (null != videoFrameCache)
                {
                    lock (videoFrameCache)
                    {
                        // An existing entry is reused. Its buffer is reallocated only when it is
                        // missing or the width, height or length changed. A cached 640x480 frame
                        // of 460800 bytes followed by a 1280x720 frame of 1382400 bytes gets a new
                        // array; frames of the same size reuse the old one, so steady streams
                        // allocate nothing per frame.
                        if (m_video_frame_cache.TryGetValue(key, out video_frame))
                        {
                            if ((null == video_frame.data) || (video_frame.width != frame->width) || (video_frame.height != frame->height) || (video_frame.length != frame->length))
                            {
                                video_frame.width = frame->width;
                                video_frame.height = frame->height;
                                video_frame.length = frame->length;
                                video_frame.data = new byte[frame->length];
                            }
                        }
                        else
                        {
                            // The first frame for a key creates the entry and its buffer.
                            video_frame = (new TRTCVideoFrame());
                            video_frame.width = frame->width;
                            video_frame.height = frame->height;
                            video_frame.length = frame->length;
                            video_frame.data = new byte[frame->length];
                            m_video_frame_cache.Add(key, video_frame);
                        }
                    }
                }

                // The copy runs after the cache lock is released, into the buffer of the cached
                // frame. The object handed to the callback is that cache entry, so the next frame
                // with the same key overwrites it; a callback that keeps a frame must copy it.
                IntPtr ptr = new IntPtr(frame->data);
                Marshal.Copy(ptr, video_frame.data, 0, (int)frame->length);

                // These fields are refreshed on every frame, whether or not the buffer was
                // reallocated.
                video_frame.bufferType = (TRTCVideoBufferType)frame->bufferType;
                video_frame.rotation = (TRTCVideoRotation)frame->rotation;
                video_frame.textureId = frame->textureId;
                video_frame.timestamp = frame->timestamp;
                video_frame.videoFormat = (TRTCVideoPixelFormat)frame->videoFormat;
                videoFrameCallback.onRenderVideoFrame(Module1.PtrToStringUTF8(userId), (TRTCVideoStreamType)streamType, video_frame);
            }
        }

        /// <summary>
        /// Local captured audio is cached under the fixed key "local" and goes to the single
        /// m_audioFrameCallback; without that callback nothing is converted.
        /// </summary>
        private unsafe void onCapturedRawAudioFrame(liteav.TRTCAudioFrame* frame)
        {
            if (null != m_audioFrameCallback)
            {
                TRTCAudioFrame audio_frame = null;
                string key = "local";
                var audioFrameCache = m_audio_frame_cache;
                if (null != audioFrameCache)
                {
                    lock (audioFrameCache)
                    {
                        if (m_audio_frame_cache.TryGetValue(key, out audio_frame))
                        {
                            // Any change in channel count, byte length or sample rate forces a new
                            // buffer. A frame that keeps all three reuses the array, so a steady
                            // capture format allocates once.
                            if ((null == audio_frame.data) || (audio_frame.channel != frame->channel) || (audio_frame.length != frame->length) || (audio_frame.sampleRate != frame->sampleRate))
                            {
                                audio_frame.channel = frame->channel;
                                audio_frame.length = frame->length;
                                audio_frame.sampleRate = frame->sampleRate;
                                audio_frame.data = new byte[frame->length];
                            }
                        }
                        else
                        {
                            audio_frame = (new TRTCAudioFrame());
                            audio_frame.channel = frame->channel;
                            audio_frame.length = frame->length;
                            audio_frame.sampleRate = frame->sampleRate;
                            audio_frame.data = new byte[frame->length];
                            m_audio_frame_cache.Add(key, audio_frame);
                        }
                    }
                }

                IntPtr ptr = new IntPtr(frame->data);
                // As with video, the cached object itself reaches the callback and is overwritten
                // by the next captured frame.
                Marshal.Copy(ptr, audio_frame.data, 0, (int)frame->length);

                audio_frame.audioFormat = (TRTCAudioFrameFormat)frame->audioFormat;
                audio_frame.timestamp = frame->timestamp;

                m_audioFrameCallback.onCapturedRawAudioFrame(audio_frame);
            }
        }

        /// <summary>
        /// Remote playback audio is cached per user id, the same key onRemoteUserLeaveRoom removes
        /// when that user leaves.
        /// </summary>
        private unsafe void onPlayAudioFrame(liteav.TRTCAudioFrame* frame, sbyte* userId)
        {
            if (null != m_audioFrameCallback)
            {
                TRTCAudioFrame audio_frame = null;
                string id = Module1.PtrToStringUTF8(userId);
                var audioFrameCache = m_audio_frame_cache;
                if (null != audioFrameCache)
                {
                    lock (audioFrameCache)
                    {
                        // The reuse and reallocation rule is the same as for captured audio,
                        // applied per remote user.
                        if (m_audio_frame_cache.TryGetValue(id, out audio_frame))
                        {
                            if ((null == audio_frame.data) || (audio_frame.channel != frame->channel) || (audio_frame.length != frame->length) || (audio_frame.sampleRate != frame->sampleRate))
                            {
                                audio_frame.channel = frame->channel;
                                audio_frame.length = frame->length;
                                audio_frame.sampleRate = frame->sampleRate;
                                audio_frame.data = new byte[frame->length];
                            }
                        }
                        else
                        {
                            audio_frame = (new TRTCAudioFrame());
                            audio_frame.channel = frame->channel;
                            audio_frame.length = frame->length;
                            audio_frame.sampleRate = frame->sampleRate;
                            audio_frame.data = new byte[frame->length];
                            m_audio_frame_cache.Add(id, audio_frame);
                        }
                    }
                }

                IntPtr ptr = new IntPtr(frame->data);
                Marshal.Copy(ptr, audio_frame.data, 0, (int)frame->length);

                audio_frame.audioFormat = (TRTCAudioFrameFormat)frame->audioFormat;
                audio_frame.timestamp = frame->timestamp;

                // The converted id is passed with the frame, so one callback can tell users apart.
                m_audioFrameCallback.onPlayAudioFrame(audio_frame, id);
            }
        }

        /// <summary>
        /// Mixed playback audio is cached under the fixed key "mix", with the same reuse rule.
        /// </summary>
        private unsafe void onMixedPlayAudioFrame(liteav.TRTCAudioFrame* frame)
        {
            if (null != m_audioFrameCallback)
            {
                TRTCAudioFrame audio_frame = null;
                string key = "mix";
                var audioFrameCache = m_audio_frame_cache;
                if (null != audioFrameCache)
                {
                    lock (audioFrameCache)
                    {
                        if (m_audio_frame_cache.TryGetValue(key, out audio_frame))
                        {
                            if ((null == audio_frame.data) || (audio_frame.channel != frame->channel) || (audio_frame.length != frame->length) || (audio_frame.sampleRate != frame->sampleRate))
                            {
                                audio_frame.channel = frame->channel;
                                audio_frame.length = frame->length;
                                audio_frame.sampleRate = frame->sampleRate;
                                audio_frame.data = new byte[frame->length];
                            }
                        }
                        else
                        {
                            audio_frame = (new TRTCAudioFrame());
                            audio_frame.channel = frame->channel;
                            audio_frame.length = frame->length;
                            audio_frame.sampleRate = frame->sampleRate;
                            audio_frame.data = new byte[frame->length];
                            m_audio_frame_cache.Add(key, audio_frame);
                        }
                    }
                }

                IntPtr ptr = new IntPtr(frame->data);
                Marshal.Copy(ptr, audio_frame.data, 0, (int)frame->length);

                audio_frame.audioFormat = (TRTCAudioFrameFormat)frame->audioFormat;
                audio_frame.timestamp = frame->timestamp;

                m_audioFrameCallback.onMixedPlayAudioFrame(audio_frame);
            }
        }

        /// <summary>
        /// Locally processed audio is cached under the fixed key "processed", with the same reuse
        /// rule.
        /// </summary>
        private unsafe void onLocalProcessedAudioFrame(liteav.TRTCAudioFrame* frame)
        {
            if (null != m_audioFrameCallback)
            {
                TRTCAudioFrame audio_frame = null;
                string key = "processed";
                var audioFrameCache = m_audio_frame_cache;
                if (null != audioFrameCache)
                {
                    lock (audioFrameCache)
                    {
                        if (m_audio_frame_cache.TryGetValue(key, out audio_frame))
                        {
                            if ((null == audio_frame.data) || (audio_frame.channel != frame->channel) || (audio_frame.length != frame->length) || (audio_frame.sampleRate != frame->sampleRate))
                            {
                                audio_frame.channel = frame->channel;
                                audio_frame.length = frame->length;
                                audio_frame.sampleRate = frame->sampleRate;
                                audio_frame.data = new byte[frame->length];
                            }
                        }
                        else
                        {
                            audio_frame = (new TRTCAudioFrame());
                            audio_frame.channel = frame->channel;
                            audio_frame.length = frame->length;
                            audio_frame.sampleRate = frame->sampleRate;
                            audio_frame.data = new byte[frame->length];
                            m_audio_frame_cache.Add(key, audio_frame);
                        }
                    }
                }

                IntPtr ptr = new IntPtr(frame->data);
                Marshal.Copy(ptr, audio_frame.data, 0, (int)frame->length);

                audio_frame.audioFormat = (TRTCAudioFrameFormat)frame->audioFormat;
                audio_frame.timestamp = frame->timestamp;

                m_audioFrameCallback.onLocalProcessedAudioFrame(audio_frame);
            }
        }

        /// <summary>
        /// Log lines skip the listener list and go to one m_logCallback; both strings are converted
        /// on each call.
        /// </summary>
        private unsafe void onLog(sbyte* log, liteav.TRTCLogLevel level, sbyte* module)
        {
            if (null != m_logCallback)
            {
                m_logCallback.onLog(Module1.PtrToStringUTF8(log), (TRTCLogLevel)level, Module1.PtrToStringUTF8(module));
            }
        }

        //private方法
        private List<ITRTCCloudCallback> copyTRTCCallbackList()
        {
            // Copies the listeners under m_cb_locker, keeping order, duplicates and null entries.
            // Dispatchers iterate this copy outside the lock, so a listener that registers or
            // unregisters during a call does not change the collection being walked, and the lock
            // is never held while listener code runs.
            List<ITRTCCloudCallback> ltemp;
            lock (m_cb_locker)
            {
                // A null or empty list yields null rather than an empty copy; every dispatcher
                // checks for null before looping.
                if (null == m_callbacks || m_callbacks.Count == 0) return null;

                ltemp = new List<ITRTCCloudCallback>();
                foreach (var data in m_callbacks)
                {
                    ltemp.Add(data);
                }
            }
            return ltemp;
        }

        /// <summary>
        /// Calls asl first, then empties and nulls the listener list, both frame caches and the
        /// render-callback map, each under its own lock. Afterwards copyTRTCCallbackList returns
        /// null, so list-based events are ignored.
        /// </summary>
        private void ReleaseResources()
        {
            asl();

            if (null != m_callbacks)
            {
                lock (m_cb_locker)
                {
                    m_callbacks.Clear();
                    if (m_callbacks is IDisposable)
                    {
                        (m_callbacks as IDisposable).Dispose();
                    }
                    // Setting the field to null is what makes later copyTRTCCallbackList calls
                    // return null.
                    m_callbacks = null;
                }
            }

            // The reference is read into a local so the lock is taken on a non-null object even if
            // the field is replaced meanwhile.
            var videoFrameCache = m_video_frame_cache;
            if (null != videoFrameCache)
            {
                lock (videoFrameCache)
                {
                    m_video_frame_cache.Clear();
                    if (m_video_frame_cache is IDisposable)
                    {
                        (m_video_frame_cache as IDisposable).Dispose();
                    }
                    m_video_frame_cache = null;
                }
            }

            var audioFrameCache = m_audio_frame_cache;
            if (null != audioFrameCache)
            {
                lock (audioFrameCache)
                {
                    m_audio_frame_cache.Clear();
                    if (m_audio_frame_cache is IDisposable)
                    {
                        (m_audio_frame_cache as IDisposable).Dispose();
                    }
                    m_audio_frame_cache = null;
                }
            }

            // The render-callback map gets the same clear-and-null treatment; its own object
            // serves as the lock, as in onRenderVideoFrame.
            var videoRenderCallbacks = m_videoRenderCallbacks;
            if (null != videoRenderCallbacks)
            {
                lock (videoRenderCallbacks)
                {
                    m_videoRenderCallbacks.Clear();
                    if (m_videoRenderCallbacks is IDisposable)
                    {
                        (m_videoRenderCallbacks as IDisposable).Dispose();
                    }
                    m_videoRenderCallbacks = null;
                }
            }
        }

        /// <summary>
        /// On .NET Framework this attribute lets the method handle exceptions raised for corrupted
        /// process state.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing true, the managed collections are released through ReleaseResources,
            // which calls asl itself. With disposing false, only asl runs and the managed fields
            // are left alone.
            if (disposing)
            {
                ReleaseResources();
            }
            else
            {
                asl();
            }
        }

        /// <summary>
        /// After cleanup, SuppressFinalize tells the runtime not to finalize this object. A
        /// repeated call runs asl again but finds every collection field null and skips those
        /// blocks.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        //定義的數據類型

        //Delegates
        private unsafe delegate void ErrorDelegate(global::TXLiteAVError errCode, sbyte* errMsg, void* arg);

        /// <summary>
        /// These private delegate types mirror the signatures of the on* handlers above; bool
        /// parameters are marked U1 so they marshal as a single byte.
        /// </summary>
        private unsafe delegate void WarningDelegate(global::TXLiteAVWarning warningCode, sbyte* warningMsg, void* arg);

        private delegate void EnterRoomDelegate(int reason);

        private delegate void ExitRoomDelegate(int reason);

        private unsafe delegate void UserEnterDelegate(sbyte* userId);

        private unsafe delegate void UserExitDelegate(sbyte* userId, int reason);

        private unsafe delegate void RemoteUserEnterRoomDelegate(sbyte* userId);

        private unsafe delegate void RemoteUserLeaveRoomDelegate(sbyte* userId, int reason);

        private unsafe delegate void SwitchRoleDelegate(global::TXLiteAVError errCode, sbyte* errMsg);

        private unsafe delegate void SwitchRoomDelegate(global::TXLiteAVError errCode, sbyte* errMsg);

        private unsafe delegate void ConnectOtherRoomDelegate(sbyte* userId, global::TXLiteAVError errCode, sbyte* errMsg);

        private unsafe delegate void DisconnectOtherRoomDelegate(global::TXLiteAVError errCode, sbyte* errMsg);

        private unsafe delegate void UserVideoAvailableDelegate(sbyte* userId, [MarshalAs(UnmanagedType.U1)] bool available);

        private unsafe delegate void UserSubStreamAvailableDelegate(sbyte* userId, [MarshalAs(UnmanagedType.U1)] bool available);

        private unsafe delegate void UserAudioAvailableDelegate(sbyte* userId, [MarshalAs(UnmanagedType.U1)] bool available);

        private unsafe delegate void UserVoiceVolumeDelegate(liteav.TRTCVolumeInfo* userVolumes, UInt32 userVolumesCount, UInt32 totalVolume);

        /// <summary>
        /// Local quality comes by value, while remote entries come as a pointer plus a count.
        /// </summary>
        private unsafe delegate void NetworkQualityDelegate(liteav.TRTCQualityInfo localQuality, liteav.TRTCQualityInfo* remoteQuality, UInt32 remoteQualityCount);

        private unsafe delegate void StatisticsDelegate(liteav.TRTCStatistics* statis);

        private unsafe delegate void FirstVideoFrameDelegate(sbyte* userId, liteav.TRTCVideoStreamType streamType, int width, int height);

        private unsafe delegate void FirstAudioFrameDelegate(sbyte* userId);

        private delegate void SendFirstLocalVideoFrameDelegate(liteav.TRTCVideoStreamType streamType);

        private delegate void SendFirstLocalAudioFrameDelegate();

        private delegate void PlayBGMBeginDelegate(global::TXLiteAVError errCode);

        private delegate void PlayBGMProgressDelegate(UInt32 progressMS, UInt32 durationMS);

        private delegate void PlayBGMCompleteDelegate(global::TXLiteAVError errCode);

        private delegate void ConnectionLostDelegate();

        private delegate void TryToReconnectDelegate();

        private delegate void ConnectionRecoveryDelegate();

        private unsafe delegate void SpeedTestDelegate(liteav.TRTCSpeedTestResult* currentResult, UInt32 finishedCount, UInt32 totalCount);

        private delegate void CameraDidReadyDelegate();

        private delegate void MicDidReadyDelegate();

        private unsafe delegate void DeviceChangeDelegate(sbyte* deviceId, liteav.TXMediaDeviceType type, liteav.TXMediaDeviceState state);

        private delegate void TestMicVolumeDelegate(UInt32 volume);

        private delegate void TestSpeakerVolumeDelegate(UInt32 volume);

        private delegate void AudioDeviceCaptureVolumeChangedDelegate(UInt32 volume, [MarshalAs(UnmanagedType.U1)] bool muted);

        private delegate void AudioDevicePlayoutVolumeChangedDelegate(UInt32 volume, [MarshalAs(UnmanagedType.U1)] bool muted);

        private unsafe delegate void RecvCustomCmdMsgDelegate(sbyte* userId, Int32 cmdId, UInt32 seq, byte* msg, UInt32 msgSize);

        private unsafe delegate void MissCustomCmdMsgDelegate(sbyte* userId, Int32 cmdId, Int32 errCode, Int32 missed);

        private unsafe delegate void RecvSEIMsgDelegate(sbyte* userId, byte* message, UInt32 msgSize);

        private unsafe delegate void StartPublishingDelegate(int errCode, sbyte* errMsg);

        private unsafe delegate void StopPublishingDelegate(int errCode, sbyte* errMsg);

        private unsafe delegate void StartPublishCDNStreamDelegate(int errCode, sbyte* errMsg);

        private unsafe delegate void StopPublishCDNStreamDelegate(int errCode, sbyte* errMsg);

        private unsafe delegate void SetMixTranscodingConfigDelegate(int errCode, sbyte* errMsg);

        private delegate void AudioEffectFinishedDelegate(Int32 effectId, Int32 code);

        private delegate void ScreenCaptureCoveredDelegate();

        private delegate void ScreenCaptureStartedDelegate();

        private delegate void ScreenCapturePausedDelegate(int reason);

        private delegate void ScreenCaptureResumedDelegate(int reason);

        private delegate void ScreenCaptureStopedDelegate(int reason);

        private unsafe delegate void SnapshotCompleteDelegate(sbyte* userId, liteav.TRTCVideoStreamType type, sbyte* data, UInt32 length, UInt32 width, UInt32 height, liteav.TRTCVideoPixelFormat format);

        private unsafe delegate void LocalRecordBeginDelegate(int errCode, sbyte* storagePath);

        private unsafe delegate void LocalRecordingDelegate(int duration, sbyte* storagePath);

        private unsafe delegate void LocalRecordCompleteDelegate(int errCode, sbyte* storagePath);

        private unsafe delegate void RemoteVideoStatusUpdatedDelegate(sbyte* userId, liteav.TRTCVideoStreamType streamType, liteav.TRTCAVStatusType status, liteav.TRTCAVStatusChangeReason reason, void* extrainfo);

        private unsafe delegate void RenderVideoFrameDelegate(sbyte* userId, liteav.TRTCVideoStreamType streamType, liteav.TRTCVideoFrame* frame);

        /// <summary>
        /// The only delegate here that returns a value, an int, with separate source and
        /// destination frame pointers.
        /// </summary>
        private unsafe delegate int ProcessVideoFrameDelegate(liteav.TRTCVideoFrame* srcFrame, liteav.TRTCVideoFrame* dstFrame);

        private unsafe delegate void CapturedAudioFrameDelegate(liteav.TRTCAudioFrame* frame);

        private unsafe delegate void PlayAudioFrameDelegate(liteav.TRTCAudioFrame* frame, sbyte* userId);

        private unsafe delegate void MixedPlayAudioFrameDelegate(liteav.TRTCAudioFrame* frame);

        /// <summary>
        /// Its signature matches CapturedAudioFrameDelegate, which is the type the processed-audio
        /// field below is declared with.
        /// </summary>
        private unsafe delegate void LocalProcessedAudioFrame(liteav.TRTCAudioFrame* frame);

        private unsafe delegate void LogDelegate(sbyte* log, liteav.TRTCLogLevel level, sbyte* module);

        /// <summary>
        /// Raw pointer to the native object; the garbage collector does not track or free what it
        /// points to.
        /// </summary>
        private unsafe liteav.ITRTCCloud* m_impl;
        /// <summary>
        /// Read by destroySubCloud, which disposes only instances with this flag set.
        /// </summary>
        private bool is_sub_cloud;

        /// <summary>
        /// Native-side callback objects, held as unmanaged pointers beside the managed listeners
        /// they serve.
        /// </summary>
        private unsafe TRTCCloudCallbackImpl* m_callbackImpl;

        private unsafe TRTCVideoRenderCallbackImpl* m_videoRenderCallbackImpl;

        private unsafe ITRTCVideoFrameCallbackImpl* m_videoFrameCallbackImpl;

        private unsafe TRTCAudioFrameCallbackImpl* m_audioFrameCallbackImpl;

        private unsafe TRTCLogCallbackImpl* m_logCallbackImpl;

        /// <summary>
        /// Guards m_callbacks in copyTRTCCallbackList and ReleaseResources.
        /// </summary>
        private System.Object m_cb_locker;

        /// <summary>
        /// Ordered listener list for room and device events; null after ReleaseResources.
        /// </summary>
        private List<ITRTCCloudCallback> m_callbacks;
        /// <summary>
        /// Render callbacks keyed by user id, looked up in onRenderVideoFrame under a lock on the
        /// map itself.
        /// </summary>
        private Dictionary<string, ITRTCVideoRenderCallback> m_videoRenderCallbacks;
        private ITRTCVideoFrameCallback m_videoFrameCallback;
        /// <summary>
        /// The single target of all four audio frame handlers; ReleaseResources does not clear it.
        /// </summary>
        private ITRTCAudioFrameCallback m_audioFrameCallback;
        /// <summary>
        /// The single target of onLog.
        /// </summary>
        private ITRTCLogCallback m_logCallback;

        private ITXAudioEffectManager m_audioEffectManager;
        private ITXDeviceManager m_deviceManager;
        /// <summary>
        /// Reused video frames keyed by user id plus stream type name; emptied on room exit and
        /// pruned per user on leave.
        /// </summary>
        private Dictionary<string, TRTCVideoFrame> m_video_frame_cache;
        /// <summary>
        /// Reused audio frames keyed by "local", "mix", "processed" or a remote user id.
        /// </summary>
        private Dictionary<string, TRTCAudioFrame> m_audio_frame_cache;

        /// <summary>
        /// Keeping delegate instances in fields keeps them reachable for as long as this object is.
        /// </summary>
        private ErrorDelegate m_errorDelegate;
        private WarningDelegate m_warningDelegate;
        private EnterRoomDelegate m_enterRoomDelegate;
        private ExitRoomDelegate m_exitRoomDelegate;
        private UserEnterDelegate m_userEnterDelegate;
        private UserExitDelegate m_userExitDelegate;
        private RemoteUserEnterRoomDelegate m_remoteUserEnterRoomDelegate;
        private RemoteUserLeaveRoomDelegate m_remoteUserLeaveRoomDelegate;
        private SwitchRoleDelegate m_switchRoleDelegate;

        private SwitchRoomDelegate m_switchRoomDelegate;

        private ConnectOtherRoomDelegate m_connectOtherRoomDelegate;

        private DisconnectOtherRoomDelegate m_disconnectOtherRoomDelegate;

        private UserVideoAvailableDelegate m_userVideoAvailableDelegate;

        private UserSubStreamAvailableDelegate m_userSubStreamAvailableDelegate;

        private UserAudioAvailableDelegate m_userAudioAvailableDelegate;

        private UserVoiceVolumeDelegate m_userVoiceVolumeDelegate;

        /// <summary>
        /// Field for the network-quality delegate type, which passes local quality by value and
        /// remote entries as a pointer plus count.
        /// </summary>
        private NetworkQualityDelegate m_networkQualityDelegate;

        private StatisticsDelegate m_statisticsDelegate;

        private FirstVideoFrameDelegate m_firstVideoFrameDelegate;

        private FirstAudioFrameDelegate m_firstAudioFrameDelegate;

        private SendFirstLocalVideoFrameDelegate m_sendFirstLocalVideoFrameDelegate;

        private SendFirstLocalAudioFrameDelegate m_sendFirstLocalAudioFrameDelegate;

        private PlayBGMBeginDelegate m_playBGMBeginDelegate;

        private PlayBGMProgressDelegate m_playBGMProgressDelegate;

        private PlayBGMCompleteDelegate m_playBGMCompleteDelegate;

        private ConnectionLostDelegate m_connectionLostDelegate;

        private TryToReconnectDelegate m_tryToReconnectDelegate;

        private ConnectionRecoveryDelegate m_connectionRecoveryDelegate;

        private SpeedTestDelegate m_speedTestDelegate;

        private CameraDidReadyDelegate m_cameraDidReadyDelegate;

        private MicDidReadyDelegate m_micDidReadyDelegate;

        private DeviceChangeDelegate m_deviceChangeDelegate;

        private TestMicVolumeDelegate m_testMicVolumeDelegate;

        private TestSpeakerVolumeDelegate m_testSpeakerVolumeDelegate;

        private AudioDeviceCaptureVolumeChangedDelegate m_audioDeviceCaptureVolumeChangedDelegate;

        private AudioDevicePlayoutVolumeChangedDelegate m_audioDevicePlayoutVolumeChangedDelegate;

        private RecvCustomCmdMsgDelegate m_recvCustomCmdMsgDelegate;

        private MissCustomCmdMsgDelegate m_missCustomCmdMsgDelegate;

        private RecvSEIMsgDelegate m_recvSEIMsgDelegate;

        private StartPublishingDelegate m_startPublishingDelegate;

        private StopPublishingDelegate m_stopPublishingDelegate;

        private StartPublishCDNStreamDelegate m_startPublishCDNStreamDelegate;

        private StopPublishCDNStreamDelegate m_stopPublishCDNStreamDelegate;

        private SetMixTranscodingConfigDelegate m_setMixTranscodingConfigDelegate;

        private AudioEffectFinishedDelegate m_audioEffectFinishedDelegate;

        private ScreenCaptureCoveredDelegate m_screenCaptureCoveredDelegate;

        private ScreenCaptureStartedDelegate m_screenCaptureStartedDelegate;

        private ScreenCapturePausedDelegate m_screenCapturePausedDelegate;

        private ScreenCaptureResumedDelegate m_screenCaptureResumedDelegate;

        private ScreenCaptureStopedDelegate m_screenCaptureStopedDelegate;

        private SnapshotCompleteDelegate m_snapshotCompleteDelegate;

        private LocalRecordBeginDelegate m_localRecordBeginDelegate;

        private LocalRecordingDelegate m_localRecordingDelegate;

        private LocalRecordCompleteDelegate m_localRecordCompleteDelegate;

        private RemoteVideoStatusUpdatedDelegate m_remoteVideoStatusUpdatedDelegate;

        /// <summary>
        /// Render delegate matching onRenderVideoFrame.
        /// </summary>
        private RenderVideoFrameDelegate m_renderVideoFramedelegate;

        /// <summary>
        /// Field for the only delegate type here that returns an int.
        /// </summary>
        private ProcessVideoFrameDelegate m_processVideoFramedelegate;

        private CapturedAudioFrameDelegate m_capturedAudioFrameDelegate;

        private PlayAudioFrameDelegate m_playAudioFrameDelegate;

        private MixedPlayAudioFrameDelegate m_mixedPlayAudioFrameDelegate;

        /// <summary>
        /// Declared with CapturedAudioFrameDelegate, whose signature matches
        /// onLocalProcessedAudioFrame.
        /// </summary>
        private CapturedAudioFrameDelegate m_localProcessedAudioFrameDelegate;

        /// <summary>
        /// Log delegate matching onLog's log text, level and module parameters.
        /// </summary>
        private LogDelegate m_logDeleagte;
    }
}
