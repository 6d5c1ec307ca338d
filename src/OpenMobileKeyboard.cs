/*
 * Starts the Windows on-screen keyboard process while this object's InputField has focus, and
 * kills it when focus is lost, Return is pressed or the object is destroyed. The _keyboard handle
 * is the shared state: a process is started only when it is null, so each component holds at most
 * one, and closeKeyboard nulls it so the next focus starts a fresh process.
 */
using System.Diagnostics;
using UnityEngine.UI;
using UnityEngine;

public class OpenMobileKeyboard : MonoBehaviour
{
    InputField _inputField;
    Process _keyboard;
    void Update()
    {
        if(gameObject.GetComponent<InputField>().isFocused)
            
        {
            if (_keyboard == null)
                _keyboard = Process.Start("osk.exe");
        }
        else
        {
            // Runs on every unfocused frame; closeKeyboard does nothing while no process is held.
            closeKeyboard();
        }
        if(Input.GetKeyDown(KeyCode.Return))
        {
            closeKeyboard();
        }
        
        
    }
    private void Start()
    {
        _inputField = GetComponent<InputField>();
        
    }

    void closeKeyboard()
    {
        if(_keyboard!=null)
        {
            _keyboard.Kill();
            _keyboard.Dispose();
            _keyboard = null;
        }
    }
    void launchKeyboard()
    {
        if(_keyboard==null)
        {
            _keyboard = Process.Start("osk.exe");
        }
    }
    void onInputSelect(string pSelectionEvent)
    {
        launchKeyboard();
    }
    void onInputDeselect(string pSelectionEvent)
    {
        closeKeyboard();
    }
    private void OnDestroy()
    {
        // Kill the on-screen keyboard process when the object is destroyed
        closeKeyboard();
    }
}
