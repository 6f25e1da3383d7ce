/*
 * Script commands that play locutions through the injected locution service, showing the locution
 * id as a GUI message while it plays. Play and PlayOneShot share PlayLocution, which stops the
 * current locution, waits briefly, then queues the new one for the main thread and, if asked,
 * blocks the script until the service raises OnSpeaked. PlayOneShot and Restart use the Context's
 * played-locution set to allow each id once until cleared.
 */
using System.Collections;
using TellaDor.Services.Locutions;
using Zenject;

namespace MojoSharp.Machine
{
    public class Locution : Class
    {
        [Inject] private IGlobalLocutionService locutionService;
        
        [Inject] private TellaDor.Services.IGUIService guiService;
        
        public Locution(VirtualMachine vm, Stack stack, Context.Context context, MainThreadHelper mainThread) : base(vm, stack, context, mainThread) { }
        
        [ClassMethod("void", "string locutionToPlay, bool wait", "Play the selected locution. If there's any locution playing, it will stop.")]
        public void Play()
        {
            // The script pushes the id first and the wait flag second, so they pop in reverse.
            var wait = Stack.PopBoolean();
            string id = Stack.PopString();
            PlayLocution(id, wait);
        }
        
        [ClassMethod("void", "string locutionToPlay, bool wait", "Play the selected locution just once. To play it again you have to do a Locution.Restart(). If there's any locution playing, it will stop.")]
        public void PlayOneShot()
        {
            var wait = Stack.PopBoolean();
            var id = Stack.PopString();
            
            if (Context.Locutions.AlreadyPlayed(id)) return;
            
            // Marking happens before playback starts, so a second call is skipped even while the
            // first is still playing.
            Context.Locutions.SetPlayed(id);
            
            PlayLocution(id, wait);
        }
        
        [ClassMethod("void", "", "Allow to play again any locution")]
        public void Restart()
        {
            Context.Locutions.Clear();
        }
        
        [ClassMethod("void", "", "Stop the selected locution")]
        public void Stop()
        {
            // Called directly, this runs on the script's thread; PlayLocution instead queues it
            // for the main thread.
            locutionService.Stop();
        }

        #region Private Methods
        
        private void PlayLocution(string id, bool wait)
        {
            if (string.IsNullOrEmpty(id)) return;
            
            MainThread.Execute(Stop);
            Utils.ThreadUtils.Sleep(0.1f);  // Locution needs to stop and therefore it takes some time
            
            // Reset before subscribing so a true left by an earlier locution cannot end this wait
            // at once.
            played = false;
            locutionService.OnSpeaked += OnSpeaked;
            MainThread.Execute(() => PlayAndShowMessage(id));

            if (!wait) return;
            
            // Blocks this thread until OnSpeaked sets played, passing DeltaTime to WaitUntilTrue.
            Utils.ThreadUtils.WaitUntilTrue(ref played, DeltaTime);
        }

        private void PlayAndShowMessage(string id)
        {
            guiService.HideMessage();
            guiService.ShowMessage(id);
            // This can only be played on the Main Thread
            locutionService.Speak(id);
        }
        
        private bool played;
        /** Stop the execution until the locution has been played **/
        private void OnSpeaked()
        {
            MainThread.Execute(guiService.HideMessage);
            // Unsubscribing here makes each subscription added in PlayLocution handle one
            // OnSpeaked; without wait, it stays subscribed until that event fires.
            locutionService.OnSpeaked -= OnSpeaked;
            played = true;
        }
        
        #endregion
    }
}
