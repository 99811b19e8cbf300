/*
 * Stores a name and an integer setup value for each of five numbered devices as independent
 * property pairs, with no checks and no link between the slots.
 */
using System.Windows;

namespace ObraNex.MAT.Models.Training;

public class TrainingDeviceSetupData
{
    /// <summary>
    /// Each setup value starts at 0 and accepts any int, negative ones included.
    /// </summary>
    private int _device1Setup = 0;
    public string Device1Name { 
        get => _device1Name; 
        set => _device1Name = value; 
    }
    public int Device1Setup { 
        get => _device1Setup; 
        set => _device1Setup = value; 
    }
    private int _device2Setup = 0;
    public string Device2Name { 
        get => _device2Name; 
        set => _device2Name = value; 
    }
    public int Device2Setup { 
        get => _device2Setup; 
        set => _device2Setup = value; 
    }
    private int _device3Setup = 0;
    public string Device3Name { 
        get => _device3Name; 
        set => _device3Name = value; 
    }
    public int Device3Setup { 
        get => _device3Setup; 
        set => _device3Setup = value; 
    }
    private int _device4Setup = 0;
    public string Device4Name { 
        get => _device4Name; 
        set => _device4Name = value; 
    }
    public int Device4Setup { 
        get => _device4Setup; 
        set => _device4Setup = value; 
    }
    private int _device5Setup = 0;
    public string Device5Name { 
        get => _device5Name; 
        set => _device5Name = value; 
    }
    public int Device5Setup { 
        get => _device5Setup; 
        set => _device5Setup = value; 
    }
 
    /// <summary>
    /// Names start as empty strings, so a new instance returns "" rather than null for every device
    /// name until a caller assigns something else.
    /// </summary>
    private string _device1Name = string.Empty;
    private string _device2Name = string.Empty;
    private string _device3Name = string.Empty;
    private string _device4Name = string.Empty;
    private string _device5Name = string.Empty;
}
