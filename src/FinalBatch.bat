: FinalBatch.bat - the tasks of the site at the end of a simulator session, run by SessionBatchAction and
: RestartSimulatorAction through ExecuteFinalBatchProcess from the application folder. Its plainest form only
: reports that the session has ended. Lines that start with a colon are comments both for cmd and for sh.
echo Simulator session ended
