/*
 * Base for a setting asset that holds a current value of type T beside a default, name, icon and
 * description set in the inspector. The setting type decides whether Serialize and Deserialize go
 * to the local hooks or the syncable hooks, which each subclass implements. The public SetupUI
 * takes the base cell UI and downcasts it to the subclass's cell type before handing it on.
 * SetValue changes only the in-memory value, and nothing is persisted until Serialize is called.
 */
using System;
using Landfall.UI.SettingsUI;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Landfall.Settings;

public abstract class ClientSetting<T, SettingsCellType> : SerializedScriptableObject, IClientSetting where SettingsCellType : SettingsCellTypeUI
{
    [SerializeField] private SettingType m_settingType;
    
    [SerializeField] protected string m_name;
    [SerializeField] protected string m_serializedName;
    [SerializeField] protected T defualtValue;
    /// <summary>
    /// Not saved with the asset, so it starts at default(T) on each load until Deserialize or
    /// SetValue fills it.
    /// </summary>
    [NonSerialized] public T value;
    [SerializeField] protected Sprite icon;
    
    [Multiline(10)]
    [SerializeField] protected string description;

    public abstract GameObject GetTypePrefab();

    public string GetName()
    {
        return m_name;
    }

    public T GetDefaultValue()
    {
        return defualtValue;
    }

    public string GetSerializedName()
    {
        return m_serializedName;
    }

    public string GetDescirption()
    {
        return description;
    }

    public Sprite GetIcon()
    {
        return icon;
    }

    public void SetupUI(SettingsCellTypeUI ui, SettingsCellUI cellUI)
    {
        // The as-cast gives null if the UI passed in is a different cell type, and the subclass
        // then receives null.
        SetupUI(ui as SettingsCellType, cellUI);
    }

    protected abstract void SetupUI(SettingsCellType ui, SettingsCellUI cellUI);

    public void SetValue(T newValue)
    {
        value = newValue;
        
        Debug.Log($"Setting {m_name} value: {newValue}");
    }

    public void Serialize()
    {
        // Every type other than Local, which here means Syncable, goes to the syncable hooks.
        if (m_settingType == SettingType.Local)
        {
            SerializeLocal(value);
        }
        else
        {
            SerializeSyncable(value);
        }
        
        Debug.Log($"Serialized Setting: {GetName()}, value: {value}");
    }

    protected abstract void SerializeLocal(T v);
    protected abstract void SerializeSyncable(T v);

    public void Deserialize()
    {
        if (m_settingType == SettingType.Local)
        {
            DeserializeLocal();
        }
        else
        {
            DeserializeSyncable();
        }
        
        Debug.Log($"Deserialized Setting: {GetName()}, value: {value}");
    }

    protected abstract void DeserializeLocal();
    protected abstract void DeserializeSyncable();


    public enum SettingType
    {
        Local,
        Syncable
    }
}
