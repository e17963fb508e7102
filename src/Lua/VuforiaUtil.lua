-- What the C# side calls on cards, quizzes and touches. The game's own Lua layer is not in the
-- project, so each one logs what arrives.
VuforiaUtil = {}

function VuforiaUtil.TrackingFoundInitial(name)
	print("VuforiaUtil.TrackingFoundInitial", name)
end

function VuforiaUtil.OnTrackingLost(name)
	print("VuforiaUtil.OnTrackingLost", name)
end

function VuforiaUtil.GetErrorsNumber(kind, sn, errors, n)
	print("VuforiaUtil.GetErrorsNumber", kind, sn, errors, n)
end

function VuforiaUtil.TouchClickAction(package, target)
	print("VuforiaUtil.TouchClickAction", package, target)
end

function VuforiaUtil.TouchMoveAction(package, target, walking)
	print("VuforiaUtil.TouchMoveAction", package, target, walking)
end
