/*
 * Records damage events between arena entities with a timestamp and lets callers query them newest
 * first.
 */
using System;
using System.Collections.Generic;
using QuavoVan;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public struct DamageLogData
    {
        public IArenaEntity from;
        public IArenaEntity target;
        public float damage;
        public long time;

        public DamageLogData(IArenaEntity from, IArenaEntity target, float damage, long time)
        {
            this.from = from;
            this.target = target;
            this.damage = damage;
            this.time = time;
        }
    }

    public class DamageLogger
    {
        /// <summary>
        /// Entries are appended in call order, so later indexes hold later events.
        /// </summary>
        private List<DamageLogData> logs = new();

        public void Log(IArenaEntity source, IArenaEntity target, float damage)
        {
            // The timestamp comes from TimeUtil.ToTimestampSeconds applied to the current UTC
            // time.
            logs.Add(new DamageLogData(source, target, damage, TimeUtil.ToTimestampSeconds(DateTime.UtcNow)));
        }

        /// <summary>
        /// Lazy iterator that walks from the last entry back and yields matches. Results come
        /// newest first, and the predicate runs only as the caller enumerates. An empty log yields
        /// nothing.
        /// </summary>
        public IEnumerable<DamageLogData> FilterLog(Predicate<DamageLogData> predicate)
        {
            if (logs.Count == 0)
                yield break;
            for (var i = logs.Count - 1; i >= 0; i--)
                if (predicate.Invoke(logs[i]))
                    yield return logs[i];
        }
    }
}
