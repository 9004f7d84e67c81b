/// <summary>
/// Records one change in bless points together with its progress and time, and caches the display
/// text built from the point change. Every setter marks the cache stale, and ChangeOfContent
/// rebuilds the text only when it is stale.
/// </summary>
public class ChangeOfBless 
{
    private int progress;
    private int changeOfPoint;
    private float changeOfTime;

    private string changeOfContent;
    private bool isDirty = true;

    public int Progress
    {
        get { return progress; }
        set
        {
            progress = value;
            isDirty = true;
        }
    }

    public int ChangeOfPoint
    {
        get { return changeOfPoint; }
        set
        {
            changeOfPoint = value;
            isDirty = true;
        }
    }

    public float ChangeOfTime
    {
        get { return changeOfTime; }
        set
        {
            changeOfTime = value;
            isDirty = true;
        }
    }

    public string ChangeOfContent
    {
        get
        {
            if (isDirty)
            {
                this.changeOfContent = PackageManager.strEnumReward[8];
                // Negative values carry their own minus sign and others get a +, so 15 reads +15
                // and 0 reads +0.
                if (this.changeOfPoint < 0)
                {
                    this.changeOfContent += this.changeOfPoint;
                }
                else
                {
                    this.changeOfContent += "+" + this.changeOfPoint;
                }
                isDirty = false;
            }
            return this.changeOfContent;
        }
    }
}
