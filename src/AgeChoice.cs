/*
 * Birthday picker panel: on start it wires its confirm button to GiveTextValue(false), which reads
 * DateControl's date as "year-month-day". It keeps the panel open when that date falls later in
 * the current year than today, and otherwise hides it. GitURLDate parses the placeholder text back
 * into DateControl's static year, month and day.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgeChoice : MSingleton<AgeChoice>
{
    private Button ageChoiceBtn;
    private DateControl dateControl_Y;
    private DateControl dateControl_M;
    private DateControl dateControl_D;
    public Text placeholder;
    private int[] dateInfo = new int[3];

    void Start()
    {
        ageChoiceBtn = transform.FindChild("AgeChoice_btn").GetComponent<Button>();
        dateControl_Y = transform.FindChild("YearItem").GetComponent<DateControl>();
        dateControl_M = transform.FindChild("MonthItem").GetComponent<DateControl>();
        dateControl_D = transform.FindChild("DayItem").GetComponent<DateControl>();
        placeholder= transform.parent.FindChild("Birthday/BirthdayInputField/Placeholder").GetComponent<Text>();

        ageChoiceBtn.onClick.AddListener(()=> { GiveTextValue(false); });
    }

    public void GiveTextValue(bool isActive)
    {
        

        if (!isActive)
        {
            // The date must split into at least three dash-separated integers; int.Parse throws on
            // anything else.
            string[] date = DateControl.GetDateInfo().Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);
            System.DateTime time = System.DateTime.Today;
            // With today the 10th of March and a chosen date of the 1st of May in the same year,
            // month 5 > 3, so the panel stays open.
            if (int.Parse(date[0])==time.Year&& int.Parse(date[1])>time.Month)
            {
                print("请输入正确的年龄");
            }
            else if(int.Parse(date[0]) == time.Year && int.Parse(date[1]) == time.Month && int.Parse(date[2]) > time.Day)
            {
                print("请输入正确的年龄");
            }
            else
            {
                gameObject.SetActive(isActive);
            }

        }
        // Runs whether or not the date was accepted, and also when isActive is true.
        placeholder.text = DateControl.GetDateInfo();

    }
    public void GitURLDate()
    {
        if (placeholder!=null)
        {
            // Expects the placeholder to already hold a "year-month-day" string, such as the one
            // written by GiveTextValue.
            string[] date = placeholder.text.Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);
            DateControl.year = int.Parse(date[0]);
            DateControl.month = int.Parse(date[1]);
            DateControl.day = int.Parse(date[2]);
        }
    }
}
