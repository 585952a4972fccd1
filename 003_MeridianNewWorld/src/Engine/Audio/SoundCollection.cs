/*
 * Registers a numbered series of sounds with an AudioComponent and later plays one of them at
 * random. LoadAudioList must run first, since it creates AudioNames. PlayAudio must get the same
 * folder string, because each sound is keyed by folder, then file name, then index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meridian___New_World.Engine;

namespace Engine.Audio
{
   public class SoundCollection
    {
       public List<string> AudioNames;
       int LastID = -1;
       public void LoadAudioList(AudioComponent Audio,string Folder , string FileName, int AmountOfFiles)
       {
           AudioNames = new List<string>();
           for (int i = 0; i < AmountOfFiles; i++)
           { 
               AudioNames.Add(FileName + i.ToString());
               Audio.LoadSound(Folder + FileName + i.ToString(), "Audio\\" + Folder + "\\" + FileName + i.ToString());
           }
       }
       public void PlayAudio(AudioComponent Audio, string FolderName)
       {
           if (AudioNames.Count > 0)
           {
               int NewId = (int)Utility.RandomBetween(0, AudioNames.Count); //коллекция звуков         
               // To avoid repeating the last clip, a repeated draw steps to the next index and
               // wraps past the end: with three clips and LastID 2, a draw of 2 becomes 3 and then
               // 0.
               if (NewId == LastID)
               {
                   NewId++;
                   if (NewId >= AudioNames.Count)
                       NewId = 0;
               }
               LastID = NewId;
               Audio.PlaySound(FolderName + AudioNames[NewId]);
           }
       }
    }
}
