using System;

[Serializable]
public class MatchPlayerData
{
    public int user_id;
    public bool bot;
    public string hero;
    public int hero_skin;
    public string weapon;
    public int team;

    public string GetName()
    {
        return bot ? $"Bot {user_id}" : $"Player {user_id}";
    }
}
