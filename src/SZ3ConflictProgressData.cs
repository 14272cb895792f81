/*
 * Resolves Cognito Sync conflicts for saved progress. The constructor overlays each conflict's
 * remote value onto a copy of the local dataset and loads the progress fields from that merged
 * UnsavedFile. Merge compares against another snapshot and, when level and gold differ in one
 * direction only, keeps the further-ahead values and saves them into the file. Resolve then turns
 * each conflict into a record resolved with the file's current value for its key, so it reflects
 * whichever of Merge or CopyFrom last saved.
 */
using System.Collections.Generic;
using Amazon.CognitoSync.SyncManager;

public class SZ3ConflictProgressData : SZ3ProgressData
{
    protected UnsavedFile _file;
    protected List<SyncConflict> _conflicts;

    public SZ3ConflictProgressData(Dictionary<string, string> d, List<SyncConflict> cons)
    {
        _conflicts = cons;
        // Copying d leaves the caller's dictionary unchanged while remote values are written in.
        Dictionary<string, string> data = new Dictionary<string, string>(d);

        for(int i = 0; i < _conflicts.Count; ++i)
        {
            data[_conflicts[i].Key] = _conflicts[i].RemoteRecord.Value;
        }

        _file = new UnsavedFile(data);

        InitializeValues(_file);
    }
    
    public override void CopyFrom(SZ3ProgressData data)
    {
        base.CopyFrom(data);

        SaveValues(_file);
    }
    
    public bool Merge(SZ3ProgressData data)
    {
        LevelInfo[] levels;

        levels = _TEMP_Progress.levelsDirectory.levels;
        for(int i = 0; i < levels.Length; ++i)
        {
            if(levels[i].levelId < 0)
                continue;

            // Each level's score is taken from the merged file into the shared level table and
            // written back; levels with negative ids are skipped.
            levels[i].score = _file.GetFloat(levelScoreKey + levels[i].levelId);
            _file.SetFloat(levelScoreKey + levels[i].levelId, levels[i].score);
        }

        levels = _TEMP_Progress.levelsDirectory.singleLevels;
        for(int i = 0; i < levels.Length; ++i)
        {
            if(levels[i].levelId < 0)
                continue;

            levels[i].score = _file.GetFloat(levelScoreKey + levels[i].levelId);
            _file.SetFloat(levelScoreKey + levels[i].levelId, levels[i].score);
        }


        bool up = false;
        bool down = false;

        // up marks the other snapshot as ahead in level or gold, and down marks it as behind in
        // either.
        up |= data.currentLevel > currentLevel;
        down |= data.currentLevel < currentLevel;

        up |= data.gold.amount > gold.amount;
        down |= data.gold.amount < gold.amount;
        
        // Mixed directions, such as a higher level but less gold, return false without saving
        // anything.
        if(up && down)
            return false;
        
        // The attempt counters follow the higher level. On the same level the larger counts win,
        // and a gate level of -1 on either side forces -1.
        if(data.currentLevel > currentLevel)
        {
            attempts = data.attempts;
            foo95Attempts = data.foo95Attempts;
            currentGateLevel = -1;
        }
        else if(data.currentLevel == currentLevel)
        {
            attempts = UnityEngine.Mathf.Max(data.attempts, attempts);
            foo95Attempts = UnityEngine.Mathf.Max(data.foo95Attempts, foo95Attempts);
            if(currentGateLevel < 0 || data.currentGateLevel < 0)
                currentGateLevel = -1;
            else
                currentGateLevel = UnityEngine.Mathf.Max(data.currentGateLevel, currentGateLevel);
        }
        
        // Level and gold are taken together only when the other snapshot is ahead; otherwise the
        // local values stay.
        if(up)
        {
            currentLevel = data.currentLevel;
            gold.CopyFrom(data.gold);
        }

        SaveValues(_file);
        
        return true;
    }

    public List<Record> Resolve()
    {
        List<Record> records = new List<Record>(_conflicts.Count);
        for(int i = 0; i < _conflicts.Count; ++i)
        {
            records.Add(_conflicts[i].ResolveWithValue(_file.GetString(_conflicts[i].Key)));
        }

        return records;
    }
}
