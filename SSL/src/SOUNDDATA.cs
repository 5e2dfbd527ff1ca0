/*
 * Holds the playback state of one sound slot on a reusable AudioSource channel: its info row,
 * volume, timing, callbacks and the stack of resource bundles it holds. ClipRelease puts the slot
 * back to its defaults, while Pause and Play act only once a clip is assigned.
 */
using System;
using System.Collections.Generic;
using Dorvaria.Japan;
using Table;
using Table.Enumerations;
using UnityEngine;

public class SOUNDDATA
{
    public sslSoundManager            _manager;

    public enum DataState
    {
        None = default,

        Ready,
        Enable,
        Max
    }

    public DataState                _enable;
    public bool                     _loadedPlay    = true;
    public bool                     _timeHold;
	            
    public AudioSource              _channel;

    public Action<SOUNDDATA>        _afterLoaded_Func;
    public Action<SOUNDDATA>        _afterEnd_Func;

    public SoundType                _type;
    public CT_SoundInfos.Row        _data;

    public float                    _timePlay;
    public float                    _volume        = 1.0f;
    public bool                     _isBundle      = true;

    public Stack<sslResourceManager.BundleStack>  _dataStack = new Stack<sslResourceManager.BundleStack>();


    
    /// <summary>
    /// Stops the channel and clears its clip, loop and time, but keeps the channel itself, so the
    /// same AudioSource can take the next sound.
    /// </summary>
    public void ClipRelease()
    {
        if (_channel != null)
        {
            _channel.Stop();

            _channel.clip 	        = null;
            _channel.loop 	        = false;
            _channel.time 	        = 0;
        }

        _timeHold                   = false;
        _loadedPlay                 = true;

        _afterLoaded_Func           = null;
        _afterEnd_Func              = null;

        _type                       = SoundType.None;
        _data                       = null;
        _volume 			        = 1.0f;
        _timePlay 		            = 0;

        _isBundle                   = true;

        // Hands the held bundles to the resource manager only when there are any, then empties the
        // stack so the next sound starts with none.
        if (_dataStack.Count > 0) 
            sslProcess.I.Resources.DropStack(_dataStack);

        _dataStack.Clear();
        _enable                     = DataState.None;
    }
    

    public void Pause()
    {
        // Without a clip there is nothing to pause or resume, so the call does nothing.
        if (_channel != null && _channel.clip != null) _channel.Pause();
    }

    public void Play()
    {
        if (_channel != null && _channel.clip != null) _channel.Play();
    }
}
