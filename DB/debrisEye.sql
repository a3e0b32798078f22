-- Schema of the debrisEye database: the six tables that the SQL in DBaccessManager.cs reads and
-- writes, with the columns of the row classes in PsDBManager.cs. Ids are text (UUIDs).
-- SimpleSQLManager runs this file once, when the database file does not exist yet.

-- Saved camera views ("scenes").
CREATE TABLE capture (
    capture_id TEXT PRIMARY KEY NOT NULL,
    capture_name TEXT,
    px REAL,
    py REAL,
    pz REAL,
    rx REAL,
    ry REAL,
    rz REAL,
    memo_display_num INTEGER,
    dose_display_num INTEGER,
    clipping INTEGER,
    x_axis REAL,
    y_axis REAL,
    unclipped_models TEXT,
    hide_models TEXT
);

-- Memo pins.
CREATE TABLE pin (
    pin_id TEXT PRIMARY KEY NOT NULL,
    x REAL,
    y REAL,
    z REAL,
    ox REAL,
    oy REAL,
    oz REAL,
    name TEXT,
    color INTEGER,
    pin_scale REAL,
    visible INTEGER
);

-- Dose pins; average, max_value and min_value may be empty.
CREATE TABLE dose_pin (
    dose_id TEXT PRIMARY KEY NOT NULL,
    average REAL NULL,
    max_value REAL NULL,
    min_value REAL NULL,
    prefix TEXT,
    unit TEXT,
    unit2 TEXT,
    x REAL,
    y REAL,
    z REAL,
    ox REAL,
    oy REAL,
    oz REAL,
    color INTEGER,
    name TEXT,
    pin_scale REAL,
    visible INTEGER
);

-- Memos of a memo pin.
CREATE TABLE memo (
    memo_id TEXT PRIMARY KEY NOT NULL,
    text TEXT,
    url TEXT,
    pin_id TEXT,
    attach_name TEXT
);

-- Files attached to a memo (path holds the stored file name).
CREATE TABLE file (
    file_id TEXT PRIMARY KEY NOT NULL,
    path TEXT,
    memo_id TEXT
);

-- Outline of a dose pin (vertex holds the vertex list as JSON).
CREATE TABLE polygon (
    polygon_id TEXT PRIMARY KEY NOT NULL,
    vertex TEXT,
    dose_id TEXT
);
