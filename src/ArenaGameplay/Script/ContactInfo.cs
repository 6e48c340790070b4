/// <summary>
/// Value type: assigning a ContactInfo copies Name, Gender and id together.
/// </summary>
public struct ContactInfo
{
    public string Name;
    public string Gender;
    public string id;
}
