/*
 * Plain settable holders for movie playback: a command request for MFMoviePlayer with a player
 * state, position and rate, the parameters of a seek, and the duration, rate limits and scrub
 * support of loaded media. None of them holds logic beyond setting defaults.
 */
namespace FF14TextReader
{
    class MovieCommand
    {

        public MFMoviePlayer.Command Command { get; set; }
        public MFMoviePlayer.PlayerState Status { get; set; }
        public long Position { get; set; }
        public float Rate { get; set; }

        /// <summary>
        /// A new command carries no command, the Ready state, position -1 and the normal rate 1.0.
        /// </summary>
        public MovieCommand()
        {
            Command = MFMoviePlayer.Command.CmdNone;
            Status = MFMoviePlayer.PlayerState.Ready;
            Position = -1;
            Rate = 1.0f;
        }

    }

    class SeekState
    {

        public float Rate { get; set; }
        public bool BThin { get; set; }
        public long StartPosition { get; set; }
        public MFMoviePlayer.Command Command { get; set; }

        public void Reset()
        {
            Rate = 1.0f;
            BThin = false;
            StartPosition = 0;
            Command = MFMoviePlayer.Command.CmdNone;
        }

        
    }

    public class MovieInnterAttributes
    {

        public long Duration { get; set; }
        public float FwdFastestRate { get; set; }
        public float FwdSlowestRate { get; set; }
        public float RwdFastestRate { get; set; }
        public float RwdSlowestRate { get; set; }
        public bool CanScrub { get; set; }

        /// <summary>
        /// The constructor goes through Reset, so a new instance and a reset one share the same
        /// defaults: zero duration, every rate limit at 1.0 and no scrubbing.
        /// </summary>
        public MovieInnterAttributes()
        {
            Reset();
        }

        public void Reset()
        {
            Duration = 0;
            FwdFastestRate = 1.0f;
            FwdSlowestRate = 1.0f;
            RwdFastestRate = 1.0f;
            RwdSlowestRate = 1.0f;
            CanScrub = false;
        }
    }

}
