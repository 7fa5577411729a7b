/*
 * Fills one chat line for either the local player or the opponent. Set takes the uniform colours
 * from the sender's team and picks the side by comparing the sender with the stored local user ID.
 * It then shows that side's object, hides the other, writes the initial, text and helmet colours
 * on the active side, and blanks the other side's labels. It returns which side was used, and
 * every field is optional: unassigned ones are skipped.
 */
using UnityEngine;
using System;

public class ChatItem : MonoBehaviour
{
    public GameObject gameObjectMe;
    public GameObject gameObjectOpponent;

    // GlyphLabel with the first letter of the players name
    public UILabel myInitialLabel;
    public UILabel opponentInitialLabel;

    // The line the player wrote.
    public UILabel myLineLabel;
    public UILabel opponentLineLabel;
    
    // Uniform pieces that need color
    public UISprite myHelmetBill;
    public UISprite myHelmetBase;
    
    public UISprite opponentHelmetBill;
    public UISprite opponentHelmetBase;
    

    /// <summary>
    /// Returns true when the line was written by the local player. The uniform and the side are
    /// chosen separately: the uniform follows the sender's team, while the side follows the local
    /// user's ID.
    /// </summary>
    public bool Set( string fromPlayerId, string fromPlayerNickname, string textBody )
    {
        UniformData uniformdata = null;

        // We need to set colors based on which logo
        if (fromPlayerId == AppManager.Instance.ActiveGame.VisitingTeam.UserID)
        {
            uniformdata = AppManager.Instance.ActiveGame.VisitingTeamUniform;
        }
        else
        {
            // Any sender who is not the visiting team's user gets the home uniform, including an
            // ID that matches neither team.
            uniformdata = AppManager.Instance.ActiveGame.HomeTeamUniform;
        }

        // check to see if it's from me or the other player
        bool bFromMe;
        if (fromPlayerId == AppManager.Instance.StorageManager.UserData.ID)
        {
            bFromMe = true;
        }
        else
        {
            bFromMe = false;
        }

        // Go to my game object or the opponents
        if (gameObjectMe != null)
        {
            gameObjectMe.SetActive(bFromMe);
        }
        
        if (gameObjectOpponent != null)
        {
            gameObjectOpponent.SetActive(!bFromMe);
        } 
        
        // Now set all the labels and colors
        if( bFromMe )
        {
            if (myInitialLabel != null)
            {
                // Only the first character of the nickname is shown, upper-cased; for example a
                // nickname starting with 'r' shows 'R'.
                myInitialLabel.text = "" + fromPlayerNickname.Substring( 0, 1 ).ToUpper();
                myInitialLabel.color = uniformdata.CapLogoColor32;
            }
            
            if(opponentInitialLabel != null)
            {
                // The other side's labels are cleared so that text set by an earlier call on this
                // item does not linger.
                opponentInitialLabel.text = string.Empty;
            }

            if (myLineLabel != null)
            {
                myLineLabel.text = textBody;
            }
            
            if(opponentLineLabel != null)
            {
                opponentLineLabel.text = string.Empty;
            }
            
            if (myHelmetBase != null)
            {
                myHelmetBase.color = uniformdata.CapGeneralColor32;
            }
            
            if (myHelmetBill != null)
            {
                myHelmetBill.color = uniformdata.CapBrimColor32;
            }
        }
        else
        {
            if (opponentInitialLabel != null)
            {
                opponentInitialLabel.text = "" + fromPlayerNickname.Substring( 0, 1 ).ToUpper();
                opponentInitialLabel.color = uniformdata.CapLogoColor32;
            }
            
            if(myInitialLabel != null)
            {
                myInitialLabel.text = string.Empty;
            }

            if (opponentLineLabel != null)
            {
                opponentLineLabel.text = textBody;
            }
            
            if(myLineLabel != null)
            {
                myLineLabel.text = string.Empty;
            }
            
            if (opponentHelmetBase != null)
            {
                opponentHelmetBase.color = uniformdata.CapGeneralColor32;
            }
            
            if (opponentHelmetBill != null)
            {
                opponentHelmetBill.color = uniformdata.CapBrimColor32;
            }
        }
        
        return bFromMe;
    }
}
