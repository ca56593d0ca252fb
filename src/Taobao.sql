create table Colors (tb_color_id INTEGER PRIMARY KEY, color_str TEXT, color_main INTEGER);
create table Site (s_id INTEGER PRIMARY KEY, s_str TEXT, s_a_id INTEGER);
create table Attribute (a_id INTEGER PRIMARY KEY, a_color_main INTEGER);
create table ClassList (ali_id INTEGER PRIMARY KEY);
