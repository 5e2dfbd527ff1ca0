/*
 * Categories of asset path: images, textures, prefabs, UI parts, effects, sounds, tables,
 * streaming data and PNG cards. None is 0, and Max (31) follows the thirty real categories, so Max
 * works as a count.
 */
using System;

namespace SSL
{
    public enum ePathT
    {
        None,
        Image,
        Card,
        Item,
        Atlas,
        Tex2D,
        Tex2DMat,
        Tex2DBack,
        Tex2DDungeon,
        Tex2DNpc,
        Tex2DWorld,
        Tex2DBanner,
        Tex2DTut,
        Tex3D,
        Prefab,
        Layout,
        Dialog,
        Control,
        Font,
        Effect,
        Matinee,
        Object,
        EroScene,
        Sound,
        SoundBG,
        SoundEffect,
        SoundVoice,
        Table,
        Streaming,
        StreamingText,
        CardPng,
        Max,
    }
}
