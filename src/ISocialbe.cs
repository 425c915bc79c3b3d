/*
 * Declares the callbacks a social-login consumer implements for init, login, profile, avatar,
 * friends, scores, invites, sharing, cancel and errors; each matches the ChangeEventHandler
 * signature.
 */
using System;

interface ISocialbe{
	void afterInit(object sender, EventArgs e);
	void afterLogin(object sender, EventArgs e);
	void avatarLoaded(object sender, EventArgs e);
	void friendsLoaded(object sender, EventArgs e);
	void profileLoaded(object sender, EventArgs e);
	void prizeAfterFriendInvite(object sender, EventArgs e);
	void afterGetScores(object sender, EventArgs e);
	void afterSendScores(object sender, EventArgs e);
	void facebookException(object sender, EventArgs e);
	void afterShare(object sender, EventArgs e);
	void afterCancel(object sender, EventArgs e);
}
