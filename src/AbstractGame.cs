/// <summary>
/// Base for game types: subclasses must implement refresh, while start, end, undo and the text
/// getters default to doing nothing or returning null, and sendSaveSolution returns 0 unless
/// overridden.
/// </summary>
abstract public class AbstractGame
{
    // to be implementend in sub-class
    abstract public void refresh();

    public virtual void startGame()
    {
    }

    public virtual void endGame( bool verbose = true)
    {
    }

    public virtual void undo()
    {
    }

    public virtual string getSolutionString() {
        return null;
    }
    public virtual string getStatisticsString()
    {
        return null;
    }


    public virtual string getTaskString()
    {
        return null;
    }

    public virtual int sendSaveSolution( string solution, int moveCnt, int undoCnt, int errCnt, int timeMs)
    {
        return 0; // e.g. no win-list used
        }
}
