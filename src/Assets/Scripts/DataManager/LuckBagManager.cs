/// <summary>
/// Keeps one static counter shared by every caller: AddNumber adds to it, setNumber overwrites it,
/// getNumber reads it.
/// </summary>
public class LuckBagManager
{
    private static int m_number = 0;

    public LuckBagManager()
    { }

    public static void AddNumber(int number)
    {
        m_number += number;
    }

    public static void setNumber(int number)
    {
        m_number = number;
    }

    public static int getNumber()
    {
        return m_number;
    }
}
