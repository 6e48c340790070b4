using System;
using System.Collections.Generic;

[Serializable]
public class ArenaMatchInfo
{
    public int id;
    public string mode;
    public string instance_host;
    public int instance_port;
    public bool is_over;
    public List<MatchPlayerData> players;
}
